using Newtonsoft.Json;

namespace drataVio.core
{
	/// <summary>
	/// Plain Newtonsoft JSON, used for request parameters and the built-in text tables.
	/// </summary>
	public static class JsonHelper
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value);
		}

		public static T Deserialize<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}
