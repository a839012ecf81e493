// Stand-in for the GameSparks SDK's request classes (not the vendor SDK): each setter writes one field of the request JSON.
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
	public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
	{
		/// <summary>
		/// The name given here is the key GSServer looks the answer up by in its data file, while
		/// the real SDK sends the request to the GameSparks backend instead.
		/// </summary>
		public DeviceAuthenticationRequest() : base("DeviceAuthenticationRequest", data => new AuthenticationResponse(data))
		{
		}
	}

	public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
	{
		public FacebookConnectRequest() : base("FacebookConnectRequest", data => new AuthenticationResponse(data))
		{
		}

		public FacebookConnectRequest SetAccessToken(string accessToken)
		{
			request.AddString("accessToken", accessToken);
			return this;
		}

		public FacebookConnectRequest SetSwitchIfPossible(bool switchIfPossible)
		{
			request.AddBoolean("switchIfPossible", switchIfPossible);
			return this;
		}

		public FacebookConnectRequest SetDoNotLinkToCurrentPlayer(bool doNotLinkToCurrentPlayer)
		{
			request.AddBoolean("doNotLinkToCurrentPlayer", doNotLinkToCurrentPlayer);
			return this;
		}
	}

	public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsRequest, ChangeUserDetailsResponse>
	{
		public ChangeUserDetailsRequest() : base("ChangeUserDetailsRequest", data => new ChangeUserDetailsResponse(data))
		{
		}

		public ChangeUserDetailsRequest SetNewPassword(string newPassword)
		{
			request.AddString("newPassword", newPassword);
			return this;
		}

		public ChangeUserDetailsRequest SetDisplayName(string displayName)
		{
			request.AddString("displayName", displayName);
			return this;
		}
	}

	public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
	{
		public AccountDetailsRequest() : base("AccountDetailsRequest", data => new AccountDetailsResponse(data))
		{
		}
	}

	public class ListVirtualGoodsRequest : GSTypedRequest<ListVirtualGoodsRequest, ListVirtualGoodsResponse>
	{
		public ListVirtualGoodsRequest() : base("ListVirtualGoodsRequest", data => new ListVirtualGoodsResponse(data))
		{
		}

		public ListVirtualGoodsRequest SetIncludeDisabled(bool includeDisabled)
		{
			request.AddBoolean("includeDisabled", includeDisabled);
			return this;
		}
	}

	public class ListGameFriendsRequest : GSTypedRequest<ListGameFriendsRequest, ListGameFriendsResponse>
	{
		public ListGameFriendsRequest() : base("ListGameFriendsRequest", data => new ListGameFriendsResponse(data))
		{
		}
	}

	/// <summary>A custom server event: "eventKey" plus one top-level field per attribute.</summary>
	public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
	{
		public LogEventRequest() : base("LogEventRequest", data => new LogEventResponse(data))
		{
		}

		public LogEventRequest SetEventKey(string eventKey)
		{
			request.AddString("eventKey", eventKey);
			return this;
		}

		public LogEventRequest SetEventAttribute(string attributeName, string value)
		{
			request.AddString(attributeName, value);
			return this;
		}

		public LogEventRequest SetEventAttribute(string attributeName, long value)
		{
			request.AddNumber(attributeName, value);
			return this;
		}

		public LogEventRequest SetEventAttribute(string attributeName, GSData value)
		{
			request.AddObject(attributeName, value);
			return this;
		}
	}

	public class ConsumeVirtualGoodRequest : GSTypedRequest<ConsumeVirtualGoodRequest, ConsumeVirtualGoodResponse>
	{
		public ConsumeVirtualGoodRequest() : base("ConsumeVirtualGoodRequest", data => new ConsumeVirtualGoodResponse(data))
		{
		}

		public ConsumeVirtualGoodRequest SetQuantity(long quantity)
		{
			request.AddNumber("quantity", quantity);
			return this;
		}

		public ConsumeVirtualGoodRequest SetShortCode(string shortCode)
		{
			request.AddString("shortCode", shortCode);
			return this;
		}
	}

	public class BuyVirtualGoodsRequest : GSTypedRequest<BuyVirtualGoodsRequest, BuyVirtualGoodResponse>
	{
		public BuyVirtualGoodsRequest() : base("BuyVirtualGoodsRequest", data => new BuyVirtualGoodResponse(data))
		{
		}

		public BuyVirtualGoodsRequest SetCurrencyType(long currencyType)
		{
			request.AddNumber("currencyType", currencyType);
			return this;
		}

		public BuyVirtualGoodsRequest SetCurrencyShortCode(string currencyShortCode)
		{
			request.AddString("currencyShortCode", currencyShortCode);
			return this;
		}

		public BuyVirtualGoodsRequest SetQuantity(long quantity)
		{
			request.AddNumber("quantity", quantity);
			return this;
		}

		public BuyVirtualGoodsRequest SetShortCode(string shortCode)
		{
			request.AddString("shortCode", shortCode);
			return this;
		}
	}

	public class GooglePlayBuyGoodsRequest : GSTypedRequest<GooglePlayBuyGoodsRequest, BuyVirtualGoodResponse>
	{
		public GooglePlayBuyGoodsRequest() : base("GooglePlayBuyGoodsRequest", data => new BuyVirtualGoodResponse(data))
		{
		}

		public GooglePlayBuyGoodsRequest SetSignature(string signature)
		{
			request.AddString("signature", signature);
			return this;
		}

		public GooglePlayBuyGoodsRequest SetSignedData(string signedData)
		{
			request.AddString("signedData", signedData);
			return this;
		}
	}

	public class IOSBuyGoodsRequest : GSTypedRequest<IOSBuyGoodsRequest, BuyVirtualGoodResponse>
	{
		public IOSBuyGoodsRequest() : base("IOSBuyGoodsRequest", data => new BuyVirtualGoodResponse(data))
		{
		}

		public IOSBuyGoodsRequest SetReceipt(string receipt)
		{
			request.AddString("receipt", receipt);
			return this;
		}
	}

	public class SocialLeaderboardDataRequest : GSTypedRequest<SocialLeaderboardDataRequest, LeaderboardDataResponse>
	{
		public SocialLeaderboardDataRequest() : base("SocialLeaderboardDataRequest", data => new LeaderboardDataResponse(data))
		{
		}

		public SocialLeaderboardDataRequest SetLeaderboardShortCode(string leaderboardShortCode)
		{
			request.AddString("leaderboardShortCode", leaderboardShortCode);
			return this;
		}

		public SocialLeaderboardDataRequest SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		public SocialLeaderboardDataRequest SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
	}

	public class AroundMeLeaderboardRequest : GSTypedRequest<AroundMeLeaderboardRequest, AroundMeLeaderboardResponse>
	{
		public AroundMeLeaderboardRequest() : base("AroundMeLeaderboardRequest", data => new AroundMeLeaderboardResponse(data))
		{
		}

		public AroundMeLeaderboardRequest SetLeaderboardShortCode(string leaderboardShortCode)
		{
			request.AddString("leaderboardShortCode", leaderboardShortCode);
			return this;
		}

		public AroundMeLeaderboardRequest SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		public AroundMeLeaderboardRequest SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
	}
}
