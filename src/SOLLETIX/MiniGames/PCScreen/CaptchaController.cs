/*
 * Runs a swap puzzle: it picks a captcha set, spawns one piece per place and shuffles them. The
 * set is kept in an AC global variable as a 1-based index, so the same set returns until it is
 * solved. Piece clicks come through the event aggregator: one click selects a piece, a click on
 * another piece swaps the two by re-parenting, and each swap triggers a full check. Once the
 * puzzle is solved, the pieces lock, the grid spacing shrinks to zero, the saved index is cleared
 * and a finish event is posted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SOLLETIX.Helpers;
using SOLLETIX.MiniGames.Events;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace SOLLETIX.MiniGames.PCScreen
{
    public class CaptchaController : MonoBehaviour
    {
        // Constants
        private const float WaitForFinishCollect = 1.5f;
        /// <summary>
        /// Delay before the spacing starts to close; WaitForFinishCollect above is how long the
        /// closing itself takes.
        /// </summary>
        private const float WaitForStartCollect = 0.5f;
        /// <summary>
        /// Caps the loop passes in ShufflePieces, so draws that pick the same place twice can't
        /// keep it running without end.
        /// </summary>
        private const int MaxIterationForShuffle = 100;
        
        // Serialized properties
        [SerializeField] private List<GameObject> _puzzlePiecePlaces = null;
        [SerializeField] private CaptchaSetConfig _captchaConfig = null;

        // Private variables
        private CaptchaSetModel _captchaModel;
        private List<PuzzlePiece> _puzzlePieces;
        private PuzzlePiece _pressedPiece;
        private GridLayoutGroup _captchaGrid;
        /// <summary>
        /// Holds the chosen set as index+1, with 0 meaning no set is chosen yet.
        /// </summary>
        private AC.GVar _captchaSavedType;
        
        /// <summary>
        /// The grid and the variable are looked up before ResetCaptcha, which reads the variable,
        /// and the subscription comes last so no click is handled before the pieces exist.
        /// </summary>
        private void OnEnable()
        {
            _captchaGrid = GetComponentInChildren<GridLayoutGroup>();
            _captchaSavedType = AC.GlobalVariables.GetVariable(_captchaConfig.SavedVariableName);
            ResetCaptcha();
            EventAggregator.Subscribe<PuzzlePieceClickedEvent>(OnPuzzlePiecePressed);
        }

        private void OnDisable()
        {
            EventAggregator.Unsubscribe<PuzzlePieceClickedEvent>(OnPuzzlePiecePressed);
        }

        private void ResetCaptcha()
        {
            InitializeCaptchaSetModel();
            InitializePuzzlePieces();
            ShufflePieces();
            SetPiecesInteractableState(true);
        }

        /// <summary>
        /// Clicking the selected piece again changes nothing, so it stays selected until another
        /// piece is clicked.
        /// </summary>
        private void OnPuzzlePiecePressed(object sender, PuzzlePieceClickedEvent eventData)
        {
            if (_pressedPiece != null && _pressedPiece != eventData.PuzzlePiece)
            {
                SwapPieces(eventData.PuzzlePiece);
                _pressedPiece = null;
                if (CheckCaptcha())
                {
                    FinishPuzzle();
                }
            }
            else if (_pressedPiece == null)
            {
                _pressedPiece = eventData.PuzzlePiece;
            }
        }

        private void SwapPieces(PuzzlePiece pieceToSwap)
        {
            Transform tempTransform = pieceToSwap.transform.parent;
            // worldPositionStays false makes each piece take the local layout of its new place
            // instead of keeping its old screen position.
            pieceToSwap.transform.SetParent(_pressedPiece.transform.parent, false);
            _pressedPiece.transform.SetParent(tempTransform, false);
        }

        private void InitializeCaptchaSetModel()
        {
            // With three sets, a saved 2 selects index 1; a saved 0 draws an index from 0 to 2,
            // since integer Range excludes the maximum, and saves that index plus one.
            if (_captchaSavedType.IntegerValue != 0)
            {
                _captchaModel = _captchaConfig.CaptchaSets[_captchaSavedType.IntegerValue-1];
                return;
            }
            int randomIndex = UnityEngine.Random.Range(0, _captchaConfig.CaptchaSets.Count);
            _captchaSavedType.IntegerValue = randomIndex+1;
            _captchaModel = _captchaConfig.CaptchaSets[randomIndex];
        }

        private void InitializePuzzlePieces()
        {
            // Pieces from an earlier enable go at once, so each place holds only its new piece.
            _puzzlePieces?.ForEach(piece => DestroyImmediate(piece.gameObject));
            _puzzlePieces = new List<PuzzlePiece>();
            for (int i = 0; i < _puzzlePiecePlaces.Count; i++)
            {
                // Piece i goes into place i, so the set needs at least as many pieces as there are
                // places.
                PuzzlePieceModel puzzlePieceModel = _captchaModel.PuzzlePieces[i];
                PuzzlePiece puzzlePiece = Object.Instantiate(puzzlePieceModel.PuzzlePiece, _puzzlePiecePlaces[i].transform, false);
                puzzlePiece.SetParameters(puzzlePieceModel.PieceSprite, puzzlePieceModel.CorrectPlaceNumber);
                
                _puzzlePieces.Add(puzzlePiece);
            }
        }

        private void ShufflePieces()
        {
            // Aims for one swap per piece, and only swaps of two different places lower the
            // counter, so with 4 pieces it stops after 4 swaps or 100 passes, whichever comes
            // first.
            int counter = _puzzlePieces.Count;
            for (int i = 0; i < MaxIterationForShuffle; i++)
            {
                if (counter <= 0)
                {
                    break;
                }

                int firstRandom = UnityEngine.Random.Range(0, _puzzlePieces.Count);
                int secondRandom = UnityEngine.Random.Range(0, _puzzlePieces.Count);

                if (firstRandom == secondRandom)
                {
                    continue;
                }

                Transform firstTransform = _puzzlePiecePlaces[firstRandom].transform.GetChild(0);
                Transform secondTransform = _puzzlePiecePlaces[secondRandom].transform.GetChild(0);

                firstTransform.SetParent(_puzzlePiecePlaces[secondRandom].transform, false);
                secondTransform.SetParent(_puzzlePiecePlaces[firstRandom].transform, false);

                counter--;
            }
        }

        private bool CheckCaptcha()
        {
            int correctPieceCount = 0;

            for (int i = 0; i < _puzzlePiecePlaces.Count; i++)
            {
                // Example: four places with three pieces in their correct places give a count of
                // 3, not 4, so the puzzle stays open.
                if (_puzzlePiecePlaces[i].GetComponentInChildren<PuzzlePiece>().CorrectPlaceIndex() == i)
                {
                    correctPieceCount++;
                }
            }
            return correctPieceCount == _puzzlePiecePlaces.Count;
        }

        private void FinishPuzzle()
        {
            // The buttons are locked first so that no swap can change the solved layout during the
            // animation.
            SetPiecesInteractableState(false);
            StartCoroutine(CollectPieces());
        }

        private IEnumerator CollectPieces()
        {
            float elapsedTime = 0.0f;
            yield return new WaitForSeconds(WaitForStartCollect);
            while (elapsedTime < WaitForFinishCollect)
            {
                // Lerp starts from the current spacing while t rises toward 1, so each frame
                // closes a growing share of what remains; at t = 0.5, half of the remaining gap
                // goes.
                _captchaGrid.spacing = Vector2.Lerp(_captchaGrid.spacing, Vector2.zero, elapsedTime / WaitForFinishCollect);
                elapsedTime += Time.deltaTime;
                yield return null;
            }

            _captchaGrid.spacing = Vector2.zero;
            // Clearing the saved index makes the next enable draw a new set.
            _captchaSavedType.IntegerValue = 0;
            EventAggregator.Post(this, new CaptchaPuzzleFinishEvent());
            yield return null;
        }

        private void SetPiecesInteractableState(bool isInteractable)
        {
            foreach (PuzzlePiece puzzlePiece in _puzzlePieces)
            {
                puzzlePiece.SetInteractableState(isInteractable);
            }
        }
    }
}
