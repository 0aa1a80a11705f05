/*
 * Button that holds an action type and a model, and on click posts a PageButtonClickedEvent
 * carrying both through EventAggregator. Page calls Initialize and SetSprites after activating it.
 * The click listener is added on enable and removed on disable, so inactive pooled buttons post
 * nothing.
 */
using SOLLETIX.Helpers;
using SOLLETIX.MiniGames.Taxi.Events;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SOLLETIX.MiniGames.Taxi
{
    [RequireComponent(typeof(Button))]
    public class PageButton : MonoBehaviour
    {
        [SerializeField]
        private ButtonActionType _actionType;
        [SerializeField]
        private TMP_Text _buttonText;

        private ButtonModel _model;
        private Button _button;
        private Image _currentImage;

        public void Initialize(ButtonActionType actionType, ButtonModel model)
        {
            _actionType = actionType;
            _model = model;
            _buttonText.text = _model.Text;
        }

        public void SetSprites(Sprite onSprite, Sprite offSprite)
        {
            // Only the pressed state shows the on sprite; the normal, highlighted, selected and
            // disabled states all show the off sprite.
            _currentImage.sprite = offSprite;
            SpriteState buttonState = _button.spriteState;
            buttonState.highlightedSprite = offSprite;
            buttonState.disabledSprite = offSprite;
            buttonState.selectedSprite = offSprite;
            buttonState.pressedSprite = onSprite;
            _button.spriteState = buttonState;
        }

        private void OnEnable()
        {
            _button = GetComponent<Button>();
            _currentImage = _button.GetComponent<Image>();
            // The listener is added again on each enable and removed on each disable, so it stays
            // registered once.
            _button.onClick.AddListener(OnClicked);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveListener(OnClicked);
        }

        private void OnClicked()
        {
            EventAggregator.Post(this, new PageButtonClickedEvent(_actionType, _model));
        }
    }
}
