/*
 * Groups one default-constructed instance of each event type into static lists by area: office and
 * station code locks, PC screen, taxi, input, shared minigame events and engine events.
 */
using System.Collections.Generic;
using SOLLETIX.Engine.Events;
using SOLLETIX.MiniGames.Events;
using SOLLETIX.MiniGames.OfficeCodeLock;
using SOLLETIX.MiniGames.PCScreen;
using SOLLETIX.MiniGames.StationCodeLock;
using SOLLETIX.MiniGames.Taxi.Events;
using UnityEngine;

namespace SOLLETIX.Helpers
{
    public class EventContainer
    {
        /// <summary>
        /// Static initializers run once, so every caller shares these same list and event objects;
        /// a change to a list is seen by all readers.
        /// </summary>
        public static List<EVROZOEvent> OfficeCodeLockEvents = new List<EVROZOEvent>()
        {
            new OfficeCodeLockFinishedEvent(),
            new OfficeCodeLockResetGameEvent()
        };

        public static List<EVROZOEvent> PCScreenEvents = new List<EVROZOEvent>()
        {
            new ToolBarButtonClickedEvent(),
            new PuzzlePieceClickedEvent(),
            new CaptchaPuzzleStartEvent(),
            new CaptchaPuzzleFinishEvent(),
            new ProgressBarStartedEvent(),
            new ProgressBarFinishedEvent(),
            new PCScreenStageFinished(),
            new FlashInsertedEvent(),
            new FlashRemovedEvent(),
            new FileCommanderFlashUpdate(),
            new EndGameEvent()
        };

        public static List<EVROZOEvent> StationCodeLockEvents = new List<EVROZOEvent>()
        {
            new StationCodeLockFinishedEvent(),
            new StationCodeLockResetGameEvent()
        };

        public static List<EVROZOEvent> TaxiEvents = new List<EVROZOEvent>
        {
            new PageButtonClickedEvent(),
            new TaxiGotoLocationEvent(),
            new TaxiResetGameEvent()
        };

        /// <summary>
        /// The input event comes from the AC namespace but has to derive from EVROZOEvent to fit
        /// this list.
        /// </summary>
        public static List<EVROZOEvent> InputEvents = new List<EVROZOEvent>()
        {
            new AC.GamepadInteractionBEvent()
        };

        /// <summary>
        /// These two events hold no data of their own; their MinigameName reads and writes a shared
        /// global variable.
        /// </summary>
        public static List<EVROZOEvent> DefaultMinigameEvents = new List<EVROZOEvent>
        {
            new OpenGameEvent(),
            new FinishGameEvent()
        };

        /// <summary>
        /// StartGameEvent is the only engine event listed.
        /// </summary>
        public static List<EVROZOEvent> EngineEvents = new List<EVROZOEvent>
        {
            new StartGameEvent()
        };
    }
}
