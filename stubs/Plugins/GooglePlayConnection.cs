// Stand-in for the Google Play sign-in plug-in (Stan's Assets Android Native): signs the local player in at once.
using System;
using UnityEngine;

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnectionResult {
	public const int SUCCESS = 0;

	// 0 (SUCCESS) when the sign-in worked, else the service's error code.
	public int code;

	public GooglePlayConnectionResult(int code) {
		this.code = code;
	}

	public bool IsSuccess { get { return code == SUCCESS; } }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection> {
	public static Action<GPConnectionState> ActionConnectionStateChanged = delegate {};
	public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate {};
	public static Action ActionPlayerConnected = delegate {};
	public static Action ActionPlayerDisconnected = delegate {};

	public static GPConnectionState state = GPConnectionState.STATE_UNCONFIGURED;
	public static GPConnectionState State { get { return state; } }

	// Signs in a local player and reports it as the service would.
	public void Connect() {
		state = GPConnectionState.STATE_CONNECTED;
		GooglePlayManager.instance.player = new GooglePlayerTemplate("local-player", "Local Player", "", "", "False", "False");
		Debug.Log("GooglePlayConnection: connected as " + GooglePlayManager.instance.player.playerId);
		ActionConnectionStateChanged(state);
		ActionConnectionResultReceived(new GooglePlayConnectionResult(GooglePlayConnectionResult.SUCCESS));
		ActionPlayerConnected();
	}

	// Signs the local player out.
	public void Disconnect() {
		state = GPConnectionState.STATE_DISCONNECTED;
		GooglePlayManager.instance.player = null;
		Debug.Log("GooglePlayConnection: disconnected");
		ActionConnectionStateChanged(state);
		ActionPlayerDisconnected();
	}
}
