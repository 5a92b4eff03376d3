using System;
using System.Collections.Generic;
using drataVio.core.serverEvent;
using Newtonsoft.Json.Linq;

namespace drataVio.core
{
	/// <summary>
	/// One answer of the server: status "ok" or "error" with its i18n key, the action's result,
	/// the changed models, the server events and the server's time.
	/// </summary>
	public sealed class Response<T> where T : AResult
	{
		public string status;
		public string error;
		public T result;
		public JObject models;
		public List<IServerEvent> events = new List<IServerEvent>();
		public DateTime? now;

		public bool IsOk()
		{
			return status == "ok";
		}

		public static Response<T> Error(string errorKey)
		{
			return new Response<T> { status = "error", error = errorKey };
		}
	}
}
