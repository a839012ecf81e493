// Stand-in for the GameSparks SDK's typed request/response bases (not the vendor SDK): requests build their JSON, responses read it.
using System;
using System.Collections.Generic;

namespace GameSparks.Core
{
	/// <summary>
	/// A request is its JSON body ("@class" plus what the setters set). Send hands it to the server
	/// stand-in and calls back synchronously, before Send returns; server messages that come with
	/// the answer are raised after the callback.
	/// </summary>
	public abstract class GSTypedRequest<TRequest, TResponse> where TRequest : GSTypedRequest<TRequest, TResponse>
	{
		protected readonly GSRequestData request = new GSRequestData();
		readonly Func<GSData, TResponse> _toResponse;

		protected GSTypedRequest(string requestClass, Func<GSData, TResponse> toResponse)
		{
			request.AddString("@class", "." + requestClass);
			_toResponse = toResponse;
		}

		/// <summary>Durable requests survive a lost connection; with no network here it changes nothing.</summary>
		public TRequest SetDurable(bool durable)
		{
			return (TRequest)this;
		}

		public void Send(Action<TResponse> callback)
		{
			List<GSData> messages;
			GSData response = GSServer.Answer(request, out messages);
			if (callback != null)
			{
				callback(_toResponse(response));
			}
			GSServer.Deliver(messages);
		}
	}

	public class GSTypedResponse
	{
		protected readonly GSData response;

		public GSTypedResponse(GSData response)
		{
			this.response = response;
		}

		public string JSONString
		{
			get { return response.JSON; }
		}

		public bool HasErrors
		{
			get { return response.ContainsKey("error"); }
		}

		public GSData Errors
		{
			get { return response.GetGSData("error"); }
		}

		public GSData ScriptData
		{
			get { return response.GetGSData("scriptData"); }
		}

		/// <summary>The list under name, each object read by make; null when absent.</summary>
		protected List<T> GetList<T>(string name, Func<GSData, T> make)
		{
			List<GSData> list = response.GetGSDataList(name);
			return list == null ? null : list.ConvertAll(item => make(item));
		}
	}
}
