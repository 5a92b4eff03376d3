using UnityEngine;

namespace drataVio.map {
    /// <summary>
    /// A path through its points; a fraction from 0 (first point) to 1 (last point) is measured
    /// along the path's length.
    /// </summary>
    public class vTween : MonoBehaviour {
        public Transform[] points;

        public void PutOnPath(GameObject go, float fraction) {
            float length = 0;
            for (int i = 1; i < points.Length; i++)
                length += Vector3.Distance(points[i - 1].position, points[i].position);

            var left = Mathf.Clamp01(fraction) * length;
            for (int i = 1; i < points.Length; i++) {
                var from = points[i - 1].position;
                var to = points[i].position;
                var step = Vector3.Distance(from, to);
                if (left <= step || i == points.Length - 1) {
                    go.transform.position = step > 0 ? Vector3.Lerp(from, to, left / step) : to;
                    return;
                }
                left -= step;
            }
            go.transform.position = points[0].position;
        }
    }
}
