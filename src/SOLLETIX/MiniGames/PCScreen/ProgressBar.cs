using System;
using System.Collections;
using SOLLETIX.Helpers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SOLLETIX.MiniGames.PCScreen
{
    /// <summary>
    /// Handles progress of progress bar.
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        #region CONSTS

        /// <summary>
        /// The bar always takes 5 seconds of Time.deltaTime, whatever the process.
        /// </summary>
        private const float ProgressTime = 5f;

        #endregion
        #region SERIALIZABLE_FIELDS
        [SerializeField] private TMP_Text _processName;
        
        [SerializeField] private Slider _progressSlider;
        
        [SerializeField] private TMP_Text _percents;

        #endregion

        #region EVENT_FUNCTIONS

        /// <summary>
        /// Binds to events.
        /// </summary>
        private void OnEnable()
        {
            EventAggregator.Subscribe<ProgressBarStartedEvent>(StartProcessing);
        }
        
        /// <summary>
        /// Unbinds from events.
        /// </summary>
        private void OnDisable()
        {
            EventAggregator.Unsubscribe<ProgressBarStartedEvent>(StartProcessing);
        }
        #endregion

        #region PRIVATE_FUNCTIONS
        /// <summary>
        /// Starts progress and set values.
        /// </summary>
        /// <param name="sender">Event Sender.</param>
        /// <param name="eventData">Event data.</param>
        private void StartProcessing(object sender, ProgressBarStartedEvent eventData)
        {
            _processName.text = eventData.ProcessName;
            SetStartValues();
            // Starting again while a fill is running starts a second coroutine, and both call
            // their actions.
            StartCoroutine(FillProgress(eventData.ActionToMake));
        }

        /// <summary>
        /// Set values to start position.
        /// </summary>
        private void SetStartValues()
        {
            _progressSlider.value = 0;
        }
        
        /// <summary>
        /// Fills progress slider and sends events when process is done.
        /// </summary>
        /// <param name="actionToMake">Action to perform after process is done.</param>
        private IEnumerator FillProgress(Action actionToMake)
        {
            float elapsedTime = 0;
            while (elapsedTime < ProgressTime)
            {
                // At elapsedTime 2.5 with a 0 to 100 slider the value is 50, shown as "50%".
                _progressSlider.value = Mathf.Lerp(_progressSlider.minValue, _progressSlider.maxValue, elapsedTime / ProgressTime);
                elapsedTime += Time.deltaTime;
                _percents.text = $"{_progressSlider.value}%";
                yield return null;
            }
            _progressSlider.value = _progressSlider.maxValue;
            _percents.text = $"{_progressSlider.value}%";
            // The action runs before the finished event, so listeners that hide the bar see the
            // final state.
            actionToMake();
            EventAggregator.Post(this, new ProgressBarFinishedEvent());
        }
        #endregion
    }
}
