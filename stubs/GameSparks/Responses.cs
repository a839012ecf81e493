// Stand-in for the GameSparks SDK's response classes (not the vendor SDK): typed getters over the response JSON, null when absent.
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class AuthenticationResponse : GSTypedResponse
	{
		public AuthenticationResponse(GSData data) : base(data)
		{
		}

		public string DisplayName
		{
			get { return response.GetString("displayName"); }
		}
	}

	public class ChangeUserDetailsResponse : GSTypedResponse
	{
		public ChangeUserDetailsResponse(GSData data) : base(data)
		{
		}
	}

	public class AccountDetailsResponse : GSTypedResponse
	{
		public AccountDetailsResponse(GSData data) : base(data)
		{
		}

		public string UserId
		{
			get { return response.GetString("userId"); }
		}

		/// <summary>Tokens.</summary>
		public long? Currency1
		{
			get { return response.GetNumber("currency1"); }
		}

		/// <summary>Coins.</summary>
		public long? Currency2
		{
			get { return response.GetNumber("currency2"); }
		}

		/// <summary>Amount held per currency short code.</summary>
		public GSData Currencies
		{
			get { return response.GetGSData("currencies"); }
		}

		/// <summary>Amount owned per virtual good short code.</summary>
		public GSData VirtualGoods
		{
			get { return response.GetGSData("virtualGoods"); }
		}
	}

	public class ListVirtualGoodsResponse : GSTypedResponse
	{
		public ListVirtualGoodsResponse(GSData data) : base(data)
		{
		}

		/// <summary>
		/// This stub builds a List here and in the other list getters; the SDK returns a
		/// GSEnumerable.
		/// </summary>
		public List<_VirtualGood> VirtualGoods
		{
			get { return GetList("virtualGoods", item => new _VirtualGood(item)); }
		}

		public class _VirtualGood : GSTypedResponse
		{
			public _VirtualGood(GSData data) : base(data)
			{
			}

			public string Name
			{
				get { return response.GetString("name"); }
			}

			public string ShortCode
			{
				get { return response.GetString("shortCode"); }
			}

			public string Tags
			{
				get { return response.GetString("tags"); }
			}

			public long? Currency1Cost
			{
				get { return response.GetNumber("currency1Cost"); }
			}

			public long? Currency2Cost
			{
				get { return response.GetNumber("currency2Cost"); }
			}

			/// <summary>Price per currency short code.</summary>
			public GSData CurrencyCosts
			{
				get { return response.GetGSData("currencyCosts"); }
			}
		}
	}

	public class ListGameFriendsResponse : GSTypedResponse
	{
		public ListGameFriendsResponse(GSData data) : base(data)
		{
		}

		public List<_Player> Friends
		{
			get { return GetList("friends", item => new _Player(item)); }
		}

		public class _Player : GSTypedResponse
		{
			public _Player(GSData data) : base(data)
			{
			}

			public string Id
			{
				get { return response.GetString("id"); }
			}

			public string DisplayName
			{
				get { return response.GetString("displayName"); }
			}

			/// <summary>External account id per network ("FB").</summary>
			public GSData ExternalIds
			{
				get { return response.GetGSData("externalIds"); }
			}
		}
	}

	public class LogEventResponse : GSTypedResponse
	{
		public LogEventResponse(GSData data) : base(data)
		{
		}
	}

	public class ConsumeVirtualGoodResponse : GSTypedResponse
	{
		public ConsumeVirtualGoodResponse(GSData data) : base(data)
		{
		}
	}

	public class BuyVirtualGoodResponse : GSTypedResponse
	{
		public BuyVirtualGoodResponse(GSData data) : base(data)
		{
		}

		public List<_Boughtitem> BoughtItems
		{
			get { return GetList("boughtItems", item => new _Boughtitem(item)); }
		}

		public long? CurrencyConsumed
		{
			get { return response.GetNumber("currencyConsumed"); }
		}

		public long? Currency1Added
		{
			get { return response.GetNumber("currency1Added"); }
		}

		public long? Currency2Added
		{
			get { return response.GetNumber("currency2Added"); }
		}

		public class _Boughtitem : GSTypedResponse
		{
			public _Boughtitem(GSData data) : base(data)
			{
			}

			public string ShortCode
			{
				get { return response.GetString("shortCode"); }
			}

			public long? Quantity
			{
				get { return response.GetNumber("quantity"); }
			}
		}
	}

	public class LeaderboardDataResponse : GSTypedResponse
	{
		public LeaderboardDataResponse(GSData data) : base(data)
		{
		}

		public List<_LeaderboardData> Data
		{
			get { return GetList("data", item => new _LeaderboardData(item)); }
		}

		public List<_LeaderboardData> First
		{
			get { return GetList("first", item => new _LeaderboardData(item)); }
		}

		/// <summary>One leaderboard row; JSONString is the row itself.</summary>
		public class _LeaderboardData : GSTypedResponse
		{
			public _LeaderboardData(GSData data) : base(data)
			{
			}

			public string UserId
			{
				get { return response.GetString("userId"); }
			}

			public long? Rank
			{
				get { return response.GetNumber("rank"); }
			}
		}
	}

	public class AroundMeLeaderboardResponse : LeaderboardDataResponse
	{
		public AroundMeLeaderboardResponse(GSData data) : base(data)
		{
		}
	}
}
