/*
 * Contract for a server request whose response is typed by T, an AResult, and which is also
 * cacheable by identifier. It supplies a name, fields, headers, an HTTP method and a serialization
 * binder. AddField has string, int and bool overloads. The request receives one of four callbacks:
 * an HTTP error, a JSON error, an error response or success.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using drataVio.core.caching;

namespace drataVio.core
{
	public interface RequestAction<T> : SocketHttpCacheable where T : AResult
	{
		SerializationBinder GetBinder();

		string GetName();

		Dictionary<string, string> GetFields();

		Dictionary<string, string> GetHeaders();

		void AddField(string fieldName, string value);

		void AddField(string fieldName, int value);

		void AddField(string fieldName, bool value);

		void AddHeader(string headerName, string value);

		HttpMethod GetHttpMethod();

		void OnHttpError(SocketConnection.HttpSocketResponse response);

		void OnJsonError(Exception exception);

		void OnError(Response<T> response);

		void OnSuccess(Response<T> response);
	}
}
