/*
 * Lets animation events trigger named camera shakes. The extension looks up the main camera's
 * shaker once at start. ShakeCam then plays every configured shake whose name matches, passing
 * that shake's magnitude, duration and speed to the shaker.
 */
namespace animationExtensions
{
    using System;
    using System.Linq;

    using UnityEngine;

    [Serializable]
    public class AnimationCamShake
    {
        public string name;

        public float magnitude;
        public float duration;
        public float speed;

        public void Shake(CameraShaker shaker)
        {
            shaker.Shake(this.magnitude, this.duration, this.speed);
        }
    }

    public class AnimationCamShakeExtension : MonoBehaviour, IAnimationCameraShaker
    {
        [Header("CamShakes")]
        public AnimationCamShake[] shakeEffects;

        private CameraShaker _camShaker;

        private void Start()
        {
            this._camShaker = Camera.main.GetComponent<CameraShaker>();
            // Start throws here, so a scene whose main camera has no shaker component fails at
            // load instead of on the first shake.
            if (this._camShaker == null)
            {
                throw new Exception("illegal state: no CameraShaker found");
            }
        }

        public void ShakeCam(string name)
        {
            // Names need not be unique: several entries with the same name all play, and an
            // unknown name plays nothing.
            var effectsToPlay = this.shakeEffects.Where(e => e.name == name);
            foreach (var animationCamShake in effectsToPlay)
            {
                animationCamShake.Shake(this._camShaker);
            }
        }
    }
}
