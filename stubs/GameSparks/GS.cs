// Stand-in for the GameSparks SDK's GS entry point (not the vendor SDK): connection state over the local server stand-in, plus test hooks.
using System.Collections.Generic;

namespace GameSparks.Core
{
	/// <summary>
	/// There is no network: "connected" means the server stand-in (GSServer) has read its data file.
	/// Available connects on demand, so after Disconnect the next Available or request connects again
	/// (the way a scene reload brings the SDK back up).
	/// </summary>
	public static class GS
	{
		/// <summary>True when the data file (or the data a test handed over) can be read.</summary>
		public static bool Available
		{
			get { return GSServer.Connect(); }
		}

		public static void Disconnect()
		{
			GSServer.Disconnect();
		}

		// ---- Test hooks (not SDK API) ----

		/// <summary>True while the data is loaded, i.e. between a connect and the next Disconnect.</summary>
		public static bool Connected
		{
			get { return GSServer.Connected; }
		}

		/// <summary>Every request sent since the last Reset, oldest first, as its JSON body.</summary>
		public static List<GSData> SentRequests
		{
			get { return GSServer.Sent; }
		}

		/// <summary>Answers from this JSON text (the data-file format) instead of a file.</summary>
		public static void UseServerData(string json)
		{
			GSServer.Use(json, null);
		}

		/// <summary>Answers from this data file.</summary>
		public static void UseServerFile(string path)
		{
			GSServer.Use(null, path);
		}

		/// <summary>Back to the default data file, disconnected, with an empty request record.</summary>
		public static void Reset()
		{
			GSServer.Use(null, null);
			GSServer.Sent.Clear();
		}
	}
}
