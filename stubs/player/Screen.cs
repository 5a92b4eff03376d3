// Host program (Unity's part): prints what the screen shows, each active UI object a line (an image
// by its sprite's name, a popup by its own), and the sounds that play.
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace player
{
    public static class Screen
    {
        public static string Print()
        {
            var sb = new StringBuilder();
            foreach (var root in EngineHost.Roots.Where(r => r.activeInHierarchy))
                Print(root.transform, root.name, sb);
            return sb.Length == 0 ? "(nothing on screen)" : sb.ToString().TrimEnd();
        }

        private static void Print(Transform t, string path, StringBuilder sb)
        {
            var line = Describe(t.gameObject);
            if (line != null) sb.Append(path).Append(": ").AppendLine(line);
            foreach (Transform child in t)
                if (child.gameObject.activeSelf)
                    Print(child, path + "/" + child.name, sb);
        }

        private static string Describe(GameObject go)
        {
            var input = go.GetComponent<InputField>();
            if (input != null) return "input \"" + input.text + "\"" + (input.interactable ? "" : " (disabled)");
            var slider = go.GetComponent<Slider>();
            if (slider != null) return "slider " + slider.value + (slider.interactable ? "" : " (disabled)");
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null) return "toggle " + (toggle.isOn ? "on" : "off") + (toggle.interactable ? "" : " (disabled)");
            var dropdown = go.GetComponent<Dropdown>();
            if (dropdown != null) return "dropdown " + dropdown.value + (dropdown.interactable ? "" : " (disabled)");
            var button = go.GetComponent<Button>();
            if (button != null) return "button" + (button.interactable ? "" : " (disabled)");
            var audio = go.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying && !AudioListener.pause) return "sound playing";
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) return "\"" + text.text + "\"";
            var image = go.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null) return "image " + image.sprite.name;
            // A popup by its name, even one whose prefab shows nothing the code fills in.
            return go.GetComponent<prefabs.AbstractFeedback>() != null ? "popup" : null;
        }
    }
}
