// Stand-in for the game's GameSparks server (not a real backend): answers each request from a JSON data file, with no game logic.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using GameSparks.Api.Messages;

namespace GameSparks.Core
{
	/// <summary>
	/// The data file is one JSON object keyed by request class name ("DeviceAuthenticationRequest",
	/// ...); each value is the response JSON for that request. For LogEventRequest the value is keyed
	/// again by the event key, for BuyVirtualGoodsRequest by the good's short code. An answer may
	/// carry "messages": a list of server messages (by "@class", e.g. ".NewHighScoreMessage") raised
	/// right after the response is delivered; they are not part of the response.
	/// A request with no stored answer gets {"error": {...}}.
	/// The file is GAMESPARKS_DATA when that variable is set, else GameSparks/server-data.json beside
	/// the program. Requests are answered synchronously, inside Send.
	/// </summary>
	internal static class GSServer
	{
		internal static readonly List<GSData> Sent = new List<GSData>();

		static readonly Dictionary<string, string> _subKeys = new Dictionary<string, string>
		{
			{ "LogEventRequest", "eventKey" },
			{ "BuyVirtualGoodsRequest", "shortCode" }
		};

		static string _json;
		static string _file;
		static GSData _data;

		internal static bool Connected
		{
			get { return _data != null; }
		}

		internal static void Use(string json, string file)
		{
			_json = json;
			_file = file;
			_data = null;
		}

		internal static void Disconnect()
		{
			_data = null;
		}

		internal static bool Connect()
		{
			if (_data == null)
			{
				_data = Load();
			}
			return _data != null;
		}

		static GSData Load()
		{
			try
			{
				return GSData.Parse(_json ?? File.ReadAllText(DataFile()));
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
			{
				return null;
			}
		}

		static string DataFile()
		{
			if (_file != null)
			{
				return _file;
			}
			string path = Environment.GetEnvironmentVariable("GAMESPARKS_DATA");
			return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "GameSparks", "server-data.json") : path;
		}

		/// <summary>Records the request and looks up its answer; messages get the answer's server messages.</summary>
		internal static GSData Answer(GSRequestData request, out List<GSData> messages)
		{
			messages = null;
			Sent.Add(GSData.Parse(request.JSON));
			string requestClass = request.GetString("@class").TrimStart('.');
			if (!Connect())
			{
				return Error(requestClass, "NOT_CONNECTED");
			}
			GSData answer = _data.GetGSData(requestClass);
			string subKey = null;
			if (answer != null && _subKeys.TryGetValue(requestClass, out subKey))
			{
				answer = answer.GetGSData(request.GetString(subKey));
			}
			if (answer == null)
			{
				return Error(subKey ?? requestClass, "NO_ANSWER");
			}
			GSData response = GSData.Parse(answer.JSON);
			messages = response.GetGSDataList("messages");
			response.BaseData.Remove("messages");
			return response;
		}

		/// <summary>{"error": {field: reason}}; field names the request class, or the event key / short code field.</summary>
		static GSData Error(string field, string reason)
		{
			return new GSRequestData().AddObject("error", new GSRequestData().AddString(field, reason));
		}

		internal static void Deliver(List<GSData> messages)
		{
			if (messages == null)
			{
				return;
			}
			foreach (GSData message in messages)
			{
				if (message.GetString("@class") == ".NewHighScoreMessage" && NewHighScoreMessage.Listener != null)
				{
					NewHighScoreMessage.Listener(new NewHighScoreMessage(message));
				}
			}
		}
	}
}
