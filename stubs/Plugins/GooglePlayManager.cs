// Stand-in for the Google Play games plug-in (Stan's Assets Android Native): player, in-memory leaderboards and achievements.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPBoardTimeSpan { ALL_TIME }

public enum GPCollectionType { GLOBAL }

public class GooglePlayerTemplate {
	public string playerId;
	public string name;

	public GooglePlayerTemplate(string id, string name, string iconImageUrl, string hiResImageUrl, string hasIconImage, string hasHiResImage) {
		playerId = id;
		this.name = name;
	}
}

public class GooglePlayResult {
	public bool isSuccess;
	public string message;

	public GooglePlayResult(bool isSuccess, string message) {
		this.isSuccess = isSuccess;
		this.message = message;
	}
}

public class GPScore {
	public long score;

	public GPScore(long score) {
		this.score = score;
	}
}

public class GPLeaderBoard {
	public readonly string id;
	internal long score;

	public GPLeaderBoard(string id) {
		this.id = id;
	}

	// The local player's best submitted score (0 when none), whatever the span and collection.
	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection) {
		return new GPScore(score);
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager> {
	public static Action<GooglePlayResult> ActionFriendsListLoaded = delegate {};

	// The signed-in player (set by GooglePlayConnection.Connect), null when signed out.
	public GooglePlayerTemplate player;

	readonly Dictionary<string, GPLeaderBoard> leaderBoards = new Dictionary<string, GPLeaderBoard>();
	// Ids of the achievements unlocked so far.
	public HashSet<string> UnlockedAchievements { get; } = new HashSet<string>();

	public void Create() {
		Debug.Log("GooglePlayManager: created");
	}

	public void ShowLeaderBoardsUI() {
		Debug.Log("GooglePlayManager: leaderboards UI");
	}

	public void ShowAchievementsUI() {
		Debug.Log("GooglePlayManager: achievements UI");
	}

	public void SubmitScoreById(string leaderboardId, long score) {
		GPLeaderBoard board = GetLeaderBoard(leaderboardId);
		board.score = Math.Max(board.score, score);
		Debug.Log("GooglePlayManager: score " + score + " to " + leaderboardId);
	}

	public void UnlockAchievementById(string achievementId) {
		UnlockedAchievements.Add(achievementId);
		Debug.Log("GooglePlayManager: achievement " + achievementId);
	}

	// The board of that id, made empty on first use.
	public GPLeaderBoard GetLeaderBoard(string leaderboardId) {
		GPLeaderBoard board;
		if (!leaderBoards.TryGetValue(leaderboardId, out board)) {
			board = new GPLeaderBoard(leaderboardId);
			leaderBoards[leaderboardId] = board;
		}
		return board;
	}

	public void LoadFriends() {
		ActionFriendsListLoaded(new GooglePlayResult(true, "Friends loaded"));
	}
}
