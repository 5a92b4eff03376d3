/*
 * Fades a full-screen image between clear and black and resolves a promise when the fade ends. The
 * object's active state works as a busy flag. FadeIn and FadeOut reject while it is active, and
 * DoFade deactivates it when the fade is done. With FADE_SPEED 1.8, each fade lasts about 1/1.8,
 * roughly 0.56 seconds, whatever the frame rate.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

namespace scene.ui
{
    public class ScreenFader : MonoBehaviour
    {
        public const float FADE_SPEED = 1.8f; // Change speed to specify a faster or slower transition


        public Image background;
        
        IEnumerator DoFade(Color fromColor, Color toColor, IPendingPromise promise)
        {
            var progress = 0f;

            while (true)
            {
                // Color.Lerp clamps progress to 0..1. The color is set before the exit check, so
                // the last pass writes the exact target color.
                background.color = Color.Lerp(fromColor, toColor, progress);

                if (progress >= 1f) break;

                yield return null;
                // For example, at 60 fps progress grows by about 0.03 per frame, so a fade takes
                // about 34 frames.
                progress += FADE_SPEED * Time.deltaTime;
            }

            gameObject.SetActive(false);
            promise.Resolve();

            yield break;
        }

        public IPromise FadeIn()
        {
            if (gameObject.activeSelf)
            {
                // A second fade gets a rejected promise instead of an exception, so callers see
                // the failure through their promise chain.
                return Promise.Rejected(new InvalidOperationException("screen fader is still active"));
            }

            var promise = new Promise();

            // Unity cannot start a coroutine on an inactive object, so the fader is activated
            // first.
            gameObject.SetActive(true);
            StartCoroutine(DoFade(Color.black, Color.clear, promise));

            return promise;
        }

        public IPromise FadeOut()
        {
            if (gameObject.activeSelf)
            {
                return Promise.Rejected(new InvalidOperationException("screen fader is still active"));
            }

            var promise = new Promise();

            gameObject.SetActive(true);
            StartCoroutine(DoFade(Color.clear, Color.black, promise));

            return promise;
        }
    }
}
