using System.Collections.Generic;

public static class LocalizationHelper {

	private static readonly Dictionary<string, string> english = new Dictionary<string, string>() {
		{ "FINDING_OPPONENT", "Finding an opponent..." },
		{ "MATCH_FAILED", "Matching failed." },
		{ "PREPARING_BATTLE", "Preparing the battle..." },
		{ "RATE_TITLE", "Rate the game" },
		{ "RATE_BODY", "Enjoying the game? Please take a moment to rate it." },
		{ "MISSION", "Mission" },
	};

	/// <summary>
	/// English text for a key; any other text comes back as it is.
	/// </summary>
	public static string __(string key) {
		string text;
		if (key != null && english.TryGetValue(key, out text)) {
			return text;
		}
		return key;
	}
}
