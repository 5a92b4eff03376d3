using System;
using System.Collections;
using drataVio.core.caching;
using drataVio.core.serverEvent;
using drataVio.models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace drataVio.core
{
	/// <summary>
	/// Sends each action to App.serverUrl in a coroutine and hands its answer over on the main
	/// thread. It makes its own object on first use, so nothing has to drive it.
	/// </summary>
	public sealed class SocketConnection : MonoBehaviour
	{
		/// <summary>
		/// What came back over HTTP: the status code and body, or the transport error.
		/// </summary>
		public sealed class HttpSocketResponse
		{
			public long statusCode;
			public string text;
			public string error;

			public bool IsTimeout()
			{
				return error == "Request timeout";
			}
		}

		/// <summary>
		/// Holds the device's token, sent as X-Token once there is one; App sets it at start.
		/// </summary>
		public static DeviceIdentifierStorageInterface tokenStorage;

		public static readonly SocketHttpCacheInterface cache = new SocketHttpMemoryCache();

		private static SocketConnection _instance;

		private static SocketConnection Instance
		{
			get
			{
				if (_instance == null)
				{
					var go = new GameObject("SocketConnection");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<SocketConnection>();
				}
				return _instance;
			}
		}

		public static void Send<T>(RequestAction<T> action, bool cacheable) where T : AResult
		{
			Instance.StartCoroutine(Instance.Exchange(action, cacheable));
		}

		private IEnumerator Exchange<T>(RequestAction<T> action, bool cacheable) where T : AResult
		{
			var entity = cacheable ? cache.TryGetCacheEntity(action) : null;
			if (entity != null)
			{
				// Answered a frame later, as the server would be.
				yield return null;
				Deliver(action, entity.response, entity.serializedResponse, false, true);
				yield break;
			}

			var con = Models.con ?? new Constants();
			var request = UnityWebRequest.Post(App.serverUrl + "/" + action.GetName(), action.GetFields());
			request.timeout = con.requestTimeoutSeconds;
			foreach (var header in action.GetHeaders())
			{
				request.SetRequestHeader(header.Key, header.Value);
			}
			var token = tokenStorage == null ? null : tokenStorage.GetToken();
			if (!string.IsNullOrEmpty(token))
			{
				request.SetRequestHeader("X-Token", token);
			}

			var start = Time.realtimeSinceStartup;
			var operation = request.SendWebRequest();
			var slow = false;
			// The answer is never handed over inside Run: at the earliest in the next frame.
			yield return null;
			while (!operation.isDone)
			{
				if (!slow && Time.realtimeSinceStartup - start >= con.requestSlowSeconds)
				{
					slow = true;
					Debug.LogWarning(action.GetName() + ": slow, still waiting for the server");
				}
				yield return null;
			}

			var response = new HttpSocketResponse
			{
				statusCode = request.responseCode,
				text = request.downloadHandler.text,
				error = request.error
			};
			request.Dispose();
			Deliver(action, response, response.text, cacheable, false);
		}

		/// <summary>
		/// Applies the models, fires the events, then calls OnSuccess or OnError. An answer from the
		/// cache gives only the result: its models and events were applied when it first came.
		/// </summary>
		private static void Deliver<T>(RequestAction<T> action, HttpSocketResponse http, string text, bool store, bool fromCache) where T : AResult
		{
			if (http.error != null || http.statusCode != 200)
			{
				action.OnHttpError(http);
				return;
			}

			Response<T> response;
			try
			{
				response = Read<T>(text, action.GetBinder());
			}
			catch (Exception e)
			{
				action.OnJsonError(e);
				return;
			}

			if (!fromCache)
			{
				if (response.now.HasValue)
				{
					App.SetServerNow(response.now.Value);
				}
				if (response.models != null)
				{
					Models.Apply(response.models);
				}
				foreach (var serverEvent in response.events)
				{
					try
					{
						serverEvent.Fire();
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}

			if (!response.IsOk())
			{
				action.OnError(response);
				return;
			}
			if (store)
			{
				cache.Store(action, http, text);
			}
			action.OnSuccess(response);
		}

		/// <summary>
		/// Reads an answer; "$type" names go through the binder. An event of an unknown type is
		/// skipped with a warning rather than failing the whole answer.
		/// </summary>
		private static Response<T> Read<T>(string text, System.Runtime.Serialization.SerializationBinder binder) where T : AResult
		{
			var json = JObject.Parse(text);
			var serializer = JsonSerializer.Create(new JsonSerializerSettings
			{
				TypeNameHandling = TypeNameHandling.Objects,
				Binder = binder
			});

			var response = new Response<T>
			{
				status = (string)json["status"],
				error = (string)json["error"],
				models = json["models"] as JObject,
				now = json["now"] == null ? (DateTime?)null : json["now"].ToObject<DateTime>().ToUniversalTime()
			};
			var result = json["result"] as JObject;
			if (result != null)
			{
				response.result = result.ToObject<T>(serializer);
			}

			foreach (var item in json["events"] as JArray ?? new JArray())
			{
				try
				{
					response.events.Add(item.ToObject<IServerEvent>(serializer));
				}
				catch (JsonException e)
				{
					Debug.LogWarning("server event skipped: " + e.Message);
				}
			}
			return response;
		}
	}
}
