/*
 * Blocks input with an image at once and shows a loading indicator only if the block lasts longer
 * than WAIT_TIME. Show starts a coroutine that waits and then enables the indicator. Hide stops
 * that coroutine and turns off both images. A static instance is set in Awake.
 */
using drataVio.core;
using drataVio.models;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace scene.ui
{
    public class ScreenBlocker : MonoBehaviour
    {
        [SerializeField]
        private Image blockerImage;
        [SerializeField]
        private Image loadingImage;

        private Coroutine _showLoading;

        private const float WAIT_TIME = 0.5f;

        /// <summary>
        /// Set in Awake. A later Awake replaces it.
        /// </summary>
        public static ScreenBlocker instance;

        private void Awake()
        {
            instance = this;
        }

        public void Show()
        {
            blockerImage.SetActive(true);
            // A second Show replaces the pending indicator, so one Hide stops it.
            if (this._showLoading != null)
                StopCoroutine(this._showLoading);
            this._showLoading = StartCoroutine(ShowLoadingIndicator());
        }

        public void Hide()
        {
            StopCoroutine(this._showLoading);
            blockerImage.SetActive(false);
            loadingImage.SetActive(false);
        }

        private IEnumerator ShowLoadingIndicator()
        {
            // Blocks shorter than half a second never show the loading indicator.
            yield return new WaitForSeconds(WAIT_TIME);

            loadingImage.SetActive(true);

            yield break;
        }
    }
}
