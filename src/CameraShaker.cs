using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the local position in X and Y and rolls around Z using Perlin noise, scaled by a damping
/// curve over the duration.
/// </summary>
public class CameraShaker : MonoBehaviour
{
    public float defaultMagnitude = 0.032f;
    public float defaultDuration = 0.3f;
    public float defaultShakeSpeed = 10.0f;
    /// <summary>
    /// Default damping starts at full strength, eases to a third at 90% of the duration, then drops
    /// to zero.
    /// </summary>
    public AnimationCurve defaultCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.9f, 0.33f, -2f, -2f), new Keyframe(1, 0, -5.65f, -5.65f));
    public float rotationAmount = 100.0f;

    // The location we shook from.
    private Vector3 _originalPosition = Vector3.zero;
    private Vector3 _originalRotation = Vector3.zero;
    private Coroutine _coroutine = null;

    /// <summary>
    /// Shakes our camera or other object around its backed up position.
    /// </summary>
    /// 
    /// <param name="magnitude">Shake intensity.</param>
    /// <param name="duration">How long the shake should occur.</param>
    /// <param name="shakeSpeed">Speed at which the shake occurs.</param>
    /// <param name="damper">The damping effect (Optional).</param>
    public void Shake(float magnitude = -1.0f, float duration = -1.0f, float shakeSpeed = -1.0f, AnimationCurve damper = null)
    {
        // A shake already running wins; calls during it are ignored rather than restarting or
        // stacking.
        if (_coroutine != null)
            return;

        // The rest pose is read at the start so the shake is an offset from wherever the object
        // sits now.
        _originalPosition = transform.localPosition;
        _originalRotation = transform.localRotation.eulerAngles;

        // Each argument equal to -1 exactly falls back to its default; other negatives are used as
        // given.
        if(magnitude.Equals(-1.0f))
        {
            magnitude = defaultMagnitude;
        }

        if (duration.Equals(-1.0f))
        {
            duration = defaultDuration;
        }

        if (shakeSpeed.Equals(-1.0f))
        {
            shakeSpeed = defaultShakeSpeed;
        }

        if (damper == null)
        {
            damper = defaultCurve;
        }

        _coroutine = StartCoroutine(Shaking(magnitude, duration, shakeSpeed, damper));
    }

    IEnumerator Shaking(float magnitude, float duration, float shakeSpeed, AnimationCurve damper)
    {
        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // The curve is sampled by normalised time, so with duration 0.3 and elapsed 0.15 it is
            // read at 0.5.
            float amount = damper != null ? damper.Evaluate(elapsed / duration) * magnitude : magnitude;

            // Perlin noise yields about 0 to 1, so subtracting half the amount centres each offset
            // near zero, roughly within plus or minus amount / 2.
            float x = (Mathf.PerlinNoise(Time.time * shakeSpeed, 0f) * amount) - (amount / 2f);
            float y = (Mathf.PerlinNoise(0f, Time.time * shakeSpeed) * amount) - (amount / 2f);
            // The third noise value drives only the Z roll, scaled by rotationAmount; Z position
            // is kept.
            float z = (Mathf.PerlinNoise(0.5f, Time.time * shakeSpeed * 0.5f) * amount) - (amount / 2f);
            transform.localPosition = new Vector3(_originalPosition.x + x, _originalPosition.y + y, _originalPosition.z);

            Vector3 amountRotation = new Vector3(0f, 0f, z * rotationAmount);
            transform.localRotation = Quaternion.Euler(_originalRotation + amountRotation);
            
            yield return null;
        }

        // Position and roll are put back to the rest pose when the loop ends normally.
        transform.localPosition = _originalPosition;
        transform.localRotation = Quaternion.Euler(_originalRotation);
        _coroutine = null;
    }

    /// <summary>
    /// A disabled object's coroutines stop, so the running shake is dropped with them and later
    /// shakes can start.
    /// </summary>
    private void OnDisable()
    {
        MayStopImmediately();
    }

    /// <summary>
    /// Stops a running shake where it stands; position and rotation keep their current offset.
    /// </summary>
    public void MayStopImmediately()
    {
        if(_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
    }
}
