// Stand-in for the iOS native plug-in (Stan's Assets iOS Native): plain data for the game's iOS handlers.
using System.Collections.Generic;
using UnityEngine;

public class ISN_Error {
	public int Code;
	public string Description;

	// errorData is "code|description"; text without a code becomes the description with code 0.
	public ISN_Error(string errorData) {
		string[] parts = (errorData ?? "").Split(new[] { '|' }, 2);
		if (parts.Length == 2 && int.TryParse(parts[0], out Code))
			Description = parts[1];
		else
			Description = errorData;
	}
}

public class ISN_Result {
	public bool IsSucceeded;
	public ISN_Error Error;

	public ISN_Result(bool isSucceeded) {
		IsSucceeded = isSucceeded;
	}

	// A failed result carrying the error.
	public ISN_Result(string errorData) {
		Error = new ISN_Error(errorData);
	}
}

public class GK_Player {
	public string Id;
	public string DisplayName;
	public string Alias;

	public GK_Player(string id, string displayName, string alias) {
		Id = id;
		DisplayName = displayName;
		Alias = alias;
	}
}

public enum GK_PlayerConnectionState { Disconnected, Connected }

public enum GK_MatchType { TurnBased, RealTime }

public class GK_Invite {
}

public class GK_RTM_Match {
	public List<GK_Player> Players = new List<GK_Player>();
	public int ExpectedPlayerCount;
}

public class GK_RTM_MatchStartedResult : ISN_Result {
	public GK_RTM_Match Match;

	public GK_RTM_MatchStartedResult(GK_RTM_Match match) : base(true) {
		Match = match;
	}

	public GK_RTM_MatchStartedResult(string errorData) : base(errorData) {
	}
}

public class GK_UserInfoLoadResult : ISN_Result {
	public GK_UserInfoLoadResult(bool isSucceeded) : base(isSucceeded) {
	}
}

public static class GameCenterManager {
	public static GK_Player Player;
}

public class GameCenter_RTM : ISN_Singleton<GameCenter_RTM> {
	public GK_RTM_Match CurrentMatch;

	/// <summary>
	/// Only logs, so no match starts and CurrentMatch is left as it is.
	/// </summary>
	public void StartMatchWithInvite(GK_Invite invite, bool useNativeUI) {
		Debug.Log("GameCenter_RTM: start match with invite");
	}
}

public enum InAppPurchaseState { Purchased, Restored, Deferred, Failed }

public class IOSProductTemplate {
	public string Id;
	public string DisplayName;
	public string Description;
	public string LocalizedPrice;
	public double Price;
	public string CurrencyCode;
}

public class IOSStoreKitResult {
	public string ProductIdentifier;
	public string Receipt;
	public InAppPurchaseState State;
}

public class IOSStoreKitVerificationResponse {
	public int status;
	public string receipt;
	public string productIdentifier;
	public string originalJSON;
}

public class IOSInAppPurchaseManager : ISN_Singleton<IOSInAppPurchaseManager> {
	public List<IOSProductTemplate> products = new List<IOSProductTemplate>();

	/// <summary>
	/// Only logs, where the plug-in posts the last receipt to the url and reports the server's
	/// answer; here no IOSStoreKitVerificationResponse is ever produced.
	/// </summary>
	public void verifyLastPurchase(string url) {
		Debug.Log("IOSInAppPurchaseManager: verify last purchase at " + url);
	}
}
