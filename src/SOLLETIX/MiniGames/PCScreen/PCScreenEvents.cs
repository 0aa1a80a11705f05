using SOLLETIX.Helpers;

namespace SOLLETIX.MiniGames.PCScreen
{
    /// <summary>
    /// Event for action when toolbar button is clicked
    /// </summary>
    public class ToolBarButtonClickedEvent : EVROZOEvent
    {
        public ToolButtonActionType ActionType;

        public ToolBarButtonClickedEvent()
        {
            
        }

        public ToolBarButtonClickedEvent(ToolButtonActionType actionType)
        {
            ActionType = actionType;
        }
    }
    /// <summary>
    /// Event for action when PuzzlePiece is clicked
    /// </summary>
    public class PuzzlePieceClickedEvent : EVROZOEvent
    {
        public PuzzlePiece PuzzlePiece;


        public PuzzlePieceClickedEvent()
        {

        }

        public PuzzlePieceClickedEvent(PuzzlePiece puzzlePiece)
        {
            PuzzlePiece = puzzlePiece;
        }
    }
    
    /// <summary>
    /// Event for action when captcha is opened and puzzle start to play.
    /// </summary>
    public class CaptchaPuzzleStartEvent : EVROZOEvent
    {
    }

    /// <summary>
    /// Event for action when captcha is solved.
    /// </summary>
    public class CaptchaPuzzleFinishEvent : EVROZOEvent
    {
    }
    
    /// <summary>
    /// Event for action when progress bar opens.
    /// </summary>
    public class ProgressBarStartedEvent : EVROZOEvent
    {
        public string ProcessName;
        /// <summary>
        /// Called by the progress bar once it is full, before ProgressBarFinishedEvent.
        /// </summary>
        public System.Action ActionToMake;
        
        public ProgressBarStartedEvent()
        {
            
        }

        public ProgressBarStartedEvent(string processName, System.Action actionToMake)
        {
            ProcessName = processName;
            ActionToMake = actionToMake;
        }
    }
    
    /// <summary>
    /// Event for action when progress bar finish its job.
    /// </summary>
    public class ProgressBarFinishedEvent : EVROZOEvent
    {
    }
    
    /// <summary>
    /// Event for action when flash is inserted.
    /// </summary>
    public class FlashInsertedEvent : EVROZOEvent
    {
        
    }
    
    /// <summary>
    /// Event for action when flash is removed.
    /// </summary>
    public class FlashRemovedEvent : EVROZOEvent
    {
        
    }

    /// <summary>
    /// Event for the stage of PC minigame is complete.
    /// </summary>
    public class PCScreenStageFinished : EVROZOEvent
    {
        /// <summary>
        /// The stage just completed; the manager saves the highest one and picks the screen from
        /// it.
        /// </summary>
        public PCState PCState;

        public PCScreenStageFinished()
        {
            
        }

        public PCScreenStageFinished(PCState pcState)
        {
            PCState = pcState;
        }
    }
    
    /// <summary>
    /// Event for action when flash is inserted or removed from PC.
    /// </summary>
    public class FileCommanderFlashUpdate : EVROZOEvent
    {
        public bool IsFlashIn;

        public FileCommanderFlashUpdate()
        {
            
        }

        public FileCommanderFlashUpdate(bool isFlashIn)
        {
            IsFlashIn = isFlashIn;
        }
    }

    /// <summary>
    /// Event for game end.
    /// </summary>
    public class EndGameEvent : EVROZOEvent
    {
    }

}
