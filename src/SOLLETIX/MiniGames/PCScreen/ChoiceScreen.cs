/*
 * A two-button end screen: yes stores SetAIFree and no stores RestrictAI as an integer in an AC
 * global variable, then an EndGameEvent is posted and both buttons are disabled. Listeners are
 * added on enable and removed on disable.
 */
using AC;
using SOLLETIX.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace SOLLETIX.MiniGames.PCScreen
{
    public class ChoiceScreen : PCScreenBase
    {
        // Serialized properties
        [SerializeField] private Button _yesButton = null;
        [SerializeField] private Button _noButton = null;
        [SerializeField] private string _endGameVariableName = null;
        
        // Private variables
        private GVar _endGameType;
        
        private void OnEnable()
        {
            _endGameType = GlobalVariables.GetVariable(_endGameVariableName);
            _yesButton.onClick.AddListener(OnYesButtonClicked);
            _noButton.onClick.AddListener(OnNoButtonClicked);
        }

        private void OnDisable()
        {
            _yesButton.onClick.RemoveListener(OnYesButtonClicked);
            _noButton.onClick.RemoveListener(OnNoButtonClicked);
        }

        private void OnYesButtonClicked()
        {
            EndGame(EndGameType.SetAIFree);
        }

        private void OnNoButtonClicked()
        {
            EndGame(EndGameType.RestrictAI);
        }

        private void EndGame(EndGameType endGameType)
        {
            // The variable is written before the event is posted, so listeners that read it see
            // this choice.
            _endGameType.IntegerValue = (int)endGameType;
            EventAggregator.Post(this, new EndGameEvent());
            _yesButton.interactable = false;
            // Nothing in this class turns the buttons back on, so only the first choice is taken.
            _noButton.interactable = false;
        }
    }
}
