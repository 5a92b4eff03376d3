using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using drataVio.core.serverEvent;
using drataVio.models;
using UnityEngine;

namespace drataVio.core
{
	/// <summary>
	/// One server action: its name, fields and headers, sent by Run through SocketConnection.
	/// The answer comes back on the main thread to OnSuccess or OnError, then to the callbacks.
	/// </summary>
	public abstract class AbstractAction<T> : RequestAction<T> where T : AResult
	{
		private readonly string _name;
		private readonly Dictionary<string, string> _fields = new Dictionary<string, string>();
		private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
		private Action<T> _onSuccess;
		private Action<Response<T>> _onError;

		protected AbstractAction(string actionName)
		{
			_name = actionName;
		}

		public string GetName()
		{
			return _name;
		}

		public Dictionary<string, string> GetFields()
		{
			return _fields;
		}

		public Dictionary<string, string> GetHeaders()
		{
			return _headers;
		}

		public void AddField(string fieldName, string value)
		{
			_fields[fieldName] = value;
		}

		public void AddField(string fieldName, int value)
		{
			AddField(fieldName, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public void AddField(string fieldName, bool value)
		{
			AddField(fieldName, value ? "true" : "false");
		}

		public void AddHeader(string headerName, string value)
		{
			_headers[headerName] = value;
		}

		public virtual HttpMethod GetHttpMethod()
		{
			return HttpMethod.POST;
		}

		public virtual SerializationBinder GetBinder()
		{
			return ServerEventBinder.game;
		}

		/// <summary>
		/// The name and the sorted fields, so the same request always gives the same text.
		/// </summary>
		public string GetIdentifier()
		{
			return _name + "?" + string.Join("&", _fields.OrderBy(f => f.Key, StringComparer.Ordinal).Select(f => f.Key + "=" + f.Value));
		}

		/// <summary>
		/// A cacheable action gets a repeated request's first successful answer again, without
		/// asking the server.
		/// </summary>
		protected virtual bool IsCacheable()
		{
			return false;
		}

		public AbstractAction<T> SetOnSuccess(Action<T> onSuccess)
		{
			_onSuccess = onSuccess;
			return this;
		}

		public AbstractAction<T> SetOnError(Action<Response<T>> onError)
		{
			_onError = onError;
			return this;
		}

		public virtual void Run()
		{
			SocketConnection.Send(this, IsCacheable());
		}

		public void Run(Action<T> onSuccess)
		{
			SetOnSuccess(onSuccess).Run();
		}

		public void Run(Action<T> onSuccess, Action<Response<T>> onError)
		{
			SetOnSuccess(onSuccess).SetOnError(onError).Run();
		}

		/// <summary>
		/// Hook for subclasses; called with the result before the caller's success callback.
		/// </summary>
		protected virtual void OnSuccess(T result)
		{
		}

		public virtual void OnSuccess(Response<T> response)
		{
			OnSuccess(response.result);
			_onSuccess?.Invoke(response.result);
		}

		public virtual void OnError(Response<T> response)
		{
			ShowError(response.error);
			_onError?.Invoke(response);
		}

		public void OnHttpError(SocketConnection.HttpSocketResponse response)
		{
			Debug.LogError(_name + ": " + (response.error ?? "HTTP " + response.statusCode));
			OnError(Response<T>.Error(response.IsTimeout() ? "errTimeout" : "errConnection"));
		}

		public void OnJsonError(Exception exception)
		{
			Debug.LogError(_name + ": unreadable answer: " + exception.Message);
			OnError(Response<T>.Error("errServer"));
		}

		/// <summary>
		/// The one place an error key reaches the player.
		/// </summary>
		private static void ShowError(string errorKey)
		{
			var text = Models.i18n != null ? Models.i18n.Get(errorKey ?? "errServer") : errorKey;
			Debug.LogError(text);
			Dialog.Error(text);
		}
	}
}
