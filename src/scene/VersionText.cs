/*
 * Writes the application version, prefixed with "v ", into this object's Text component once at
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace scene
{
    public class VersionText : MonoBehaviour
    {
        private void Awake() {
            GetComponent<Text>().text = $"v {Application.version}";
        }
    }
}
