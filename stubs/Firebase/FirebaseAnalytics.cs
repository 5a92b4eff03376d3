// Stand-in for the Firebase Analytics SDK: an event is logged, not sent.
using System.Linq;

namespace Firebase.Analytics
{
    public sealed class Parameter
    {
        private readonly string _name;
        private readonly object _value;

        public Parameter(string name, string value) { _name = name; _value = value; }
        /// <summary>
        /// This stub has no double overload, unlike the Firebase Parameter, so only string and
        /// integer values compile against it.
        /// </summary>
        public Parameter(string name, long value) { _name = name; _value = value; }

        public override string ToString() => _name + "=" + _value;
    }

    public static class FirebaseAnalytics
    {
        public const string EventSpendVirtualCurrency = "spend_virtual_currency";
        public const string EventTutorialBegin = "tutorial_begin";
        public const string EventTutorialComplete = "tutorial_complete";
        public const string ParameterVirtualCurrencyName = "virtual_currency_name";
        public const string ParameterValue = "value";
        public const string ParameterItemName = "item_name";

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            UnityEngine.Debug.Log(string.Join(" ", new[] { "firebase event", name }.Concat(parameters.Select(p => p.ToString()))));
        }
    }
}
