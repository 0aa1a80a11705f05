/*
 * A puzzle button that posts a PuzzlePieceClickedEvent carrying itself on each click and keeps the
 * zero-based index of the place it belongs in.
 */
using SOLLETIX.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace SOLLETIX.MiniGames.PCScreen
{
    [RequireComponent(typeof(Button))]
    public class PuzzlePiece : MonoBehaviour
    {
        [SerializeField] private Button _button = null;

        private int _correctPlaceIndex;
        private Image _image;

        public int CorrectPlaceIndex()
        {
            return _correctPlaceIndex;
        }

        /// <summary>
        /// Needs _image from OnEnable; Unity runs OnEnable inside Instantiate for an active prefab,
        /// so calling this right after Instantiate works.
        /// </summary>
        public void SetParameters(Sprite sprite, int correctPlace)
        {
            _image.sprite = sprite;
            _correctPlaceIndex = correctPlace;
        }
        
        public void SetInteractableState(bool isInteractable)
        {
            // CaptchaController turns this off once the puzzle is solved.
            _button.interactable = isInteractable;
        }
        
        private void OnEnable()
        {
            _image = GetComponent<Image>();
            _button.onClick.AddListener(OnClicked);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveListener(OnClicked);
        }

        private void OnClicked()
        {
            EventAggregator.Post(this, new PuzzlePieceClickedEvent(this));
        }
    }
}
