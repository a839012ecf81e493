// Stand-in for the GameSparks SDK's server-pushed messages (not the vendor SDK): the server stand-in raises them through Listener.
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
	/// <summary>Sent when the player's score beats their best; RankDetails says how the global rank moved.</summary>
	public class NewHighScoreMessage : GSTypedResponse
	{
		public static Action<NewHighScoreMessage> Listener;

		public NewHighScoreMessage(GSData data) : base(data)
		{
		}

		public _LeaderboardRankDetails RankDetails
		{
			get
			{
				GSData rankDetails = response.GetGSData("rankDetails");
				return rankDetails == null ? null : new _LeaderboardRankDetails(rankDetails);
			}
		}

		public class _LeaderboardRankDetails : GSTypedResponse
		{
			public _LeaderboardRankDetails(GSData data) : base(data)
			{
			}

			public long? GlobalFrom
			{
				get { return response.GetNumber("globalFrom"); }
			}

			public long? GlobalTo
			{
				get { return response.GetNumber("globalTo"); }
			}
		}
	}
}
