// Host program (Unity's part): the inspector wiring a scene file would hold and no loader rule can
// know: which method a button calls, and fixed labels.
using UnityEngine;
using UnityEngine.UI;

namespace player
{
    public static class SceneWiring
    {
        /// <summary>The object at path below t ("" for t itself), made if the loader made none.</summary>
        public static GameObject Child(Transform t, string path)
        {
            foreach (var part in path.Split('/', System.StringSplitOptions.RemoveEmptyEntries))
            {
                var next = t.Find(part);
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.SetParent(t, false);
                }
                t = next;
            }
            return t.gameObject;
        }

        /// <summary>The object at path (made as a button if missing) calls owner's method: a button on
        /// click, an input, toggle or slider on each change.</summary>
        public static void On(Component owner, string path, string method)
        {
            var go = Child(owner.transform, path);
            var input = go.GetComponent<InputField>();
            if (input != null) input.onValueChanged.AddPersistentListener(owner, method);
            else if (go.GetComponent<Toggle>() is Toggle toggle) toggle.onValueChanged.AddPersistentListener(owner, method);
            else if (go.GetComponent<Slider>() is Slider slider) slider.onValueChanged.AddPersistentListener(owner, method);
            else (go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddPersistentListener(owner, method);
        }

        /// <summary>A private serialized field, as the scene file would fill it.</summary>
        public static void Set(object o, string field, object value) =>
            o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(o, value);

        public static void Label(Component owner, string path, string text)
        {
            var go = Child(owner.transform, path);
            (go.GetComponent<Text>() ?? go.AddComponent<Text>()).text = text;
        }
    }
}
