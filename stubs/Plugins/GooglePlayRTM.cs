// Stand-in for the Google Play real-time multiplayer plug-in (Stan's Assets Android Native): rooms made at once, sends recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum GP_GamesStatusCodes { STATUS_OK, STATUS_INTERNAL_ERROR, STATUS_REAL_TIME_ROOM_NOT_JOINED }

public enum GP_RTM_ParticipantStatus { STATUS_NOT_INVITED_YET, STATUS_INVITED, STATUS_JOINED, STATUS_DECLINED, STATUS_LEFT }

public enum GP_RTM_RoomStatus { ROOM_STATUS_CONNECTING, ROOM_STATUS_ACTIVE }

public enum GP_RTM_PackageType { RELIABLE, UNRELIABLE }

public enum GP_InvitationType { TYPE_REAL_TIME, TYPE_TURN_BASED }

public class GP_Participant {
	public string id;
	public string playerId;
	public string DisplayName;
	public GP_RTM_ParticipantStatus Status;

	// status is a GP_RTM_ParticipantStatus name or number; anything else reads as STATUS_NOT_INVITED_YET.
	public GP_Participant(string id, string playerId, string status, string hiResImageUrl, string iconImageUrl, string displayName) {
		this.id = id;
		this.playerId = playerId;
		Enum.TryParse(status, out Status);
		DisplayName = displayName;
	}
}

public class GP_RTM_Room {
	public string id;
	public GP_RTM_RoomStatus status;
	public List<GP_Participant> participants = new List<GP_Participant>();
}

public class GP_RTM_Result {
	public string roomId;
	public GP_GamesStatusCodes status;

	public GP_RTM_Result(string roomId, GP_GamesStatusCodes status) {
		this.roomId = roomId;
		this.status = status;
	}
}

public class GP_RTM_Network_Package {
	public string participantId;
	public byte[] buffer;

	public GP_RTM_Network_Package(string participantId, byte[] buffer) {
		this.participantId = participantId;
		this.buffer = buffer;
	}
}

// The result of a closed activity (the waiting room).
public class AndroidActivityResult {
}

public class GP_Invite {
	public string Id;
	public GP_InvitationType InvitationType;
	public GP_Participant Participant;

	public GP_Invite(string id, GP_InvitationType invitationType, GP_Participant participant) {
		Id = id;
		InvitationType = invitationType;
		Participant = participant;
	}
}

public class GooglePlayInvitationManager : SA_Singleton<GooglePlayInvitationManager> {
	public static Action<GP_Invite> ActionInvitationReceived = delegate {};
	public static Action<GP_Invite> ActionInvitationAccepted = delegate {};

	/// <summary>
	/// Only logs, so no invitation arrives and ActionInvitationReceived and
	/// ActionInvitationAccepted fire only when something else invokes them.
	/// </summary>
	public void RegisterInvitationListener() {
		Debug.Log("GooglePlayInvitationManager: listening for invitations");
	}
}

public class GooglePlayRTM : SA_Singleton<GooglePlayRTM> {
	// A host may invoke these as the service would.
	public static Action<GP_GamesStatusCodes> ActionRoomCreated = delegate {};
	public static Action<GP_GamesStatusCodes> ActionRoomConnected = delegate {};
	public static Action<GP_RTM_Room> ActionRoomUpdated = delegate {};
	public static Action ActionRoomConnecting = delegate {};
	public static Action ActionRoomAutomatching = delegate {};
	public static Action<GP_RTM_Result> ActionLeftRoom = delegate {};
	public static Action<string[]> ActionPeerLeft = delegate {};
	public static Action<string[]> ActionPeerJoined = delegate {};
	public static Action<string[]> ActionPeerDeclined = delegate {};
	public static Action<string[]> ActionPeersConnected = delegate {};
	public static Action<string[]> ActionPeersDisconnected = delegate {};
	public static Action<string[]> ActionPeerInvitedToRoom = delegate {};
	public static Action<GP_RTM_Network_Package> ActionDataRecieved = delegate {};
	public static Action<AndroidActivityResult> ActionWatingRoomIntentClosed = delegate {};

	// One send: the bytes, how they went, and the ids they went to.
	public class SentPackage {
		public byte[] bytes;
		public GP_RTM_PackageType type;
		public string[] recipients;
	}

	public GP_RTM_Room currentRoom;
	// Every send so far, oldest first.
	public List<SentPackage> SentPackages { get; } = new List<SentPackage>();
	public int ExclusiveBitMask { get; private set; }
	public int Variant { get; private set; }

	int roomCount;

	/// <summary>
	/// The mask and the variant are only stored here, while the plug-in uses them as auto-match
	/// criteria for the room it creates.
	/// </summary>
	public void SetExclusiveBitMask(int mask) {
		ExclusiveBitMask = mask;
	}

	public void SetVariant(int variant) {
		Variant = variant;
	}

	// Makes a room holding the local player and minPlayers auto-matched opponents, all joined.
	public void FindMatch(int minPlayers, int maxPlayers) {
		GooglePlayerTemplate player = GooglePlayManager.instance.player;
		GP_RTM_Room room = new GP_RTM_Room();
		room.id = "room-" + (++roomCount);
		room.status = GP_RTM_RoomStatus.ROOM_STATUS_CONNECTING;
		string joined = GP_RTM_ParticipantStatus.STATUS_JOINED.ToString();
		room.participants.Add(new GP_Participant("participant-0", LocalPlayerId(), joined, "", "", player != null ? player.name : "Local Player"));
		// maxPlayers is never read, so a room always gets exactly minPlayers opponents, while the
		// service may fill it up to maxPlayers.
		for (int i = 1; i <= minPlayers; i++)
			room.participants.Add(new GP_Participant("participant-" + i, "opponent-" + i, joined, "", "", "Opponent " + i));
		currentRoom = room;
		Debug.Log("GooglePlayRTM: room " + room.id + " with " + minPlayers + " opponent(s)");
		ActionRoomCreated(GP_GamesStatusCodes.STATUS_OK);
	}

	// The waiting room closes at once: the room is connected when there is one.
	public void ShowWaitingRoomIntent() {
		if (currentRoom == null) {
			ActionRoomConnected(GP_GamesStatusCodes.STATUS_REAL_TIME_ROOM_NOT_JOINED);
			return;
		}
		currentRoom.status = GP_RTM_RoomStatus.ROOM_STATUS_ACTIVE;
		ActionRoomConnected(GP_GamesStatusCodes.STATUS_OK);
	}

	public void LeaveRoom() {
		GP_RTM_Result result = currentRoom != null
			? new GP_RTM_Result(currentRoom.id, GP_GamesStatusCodes.STATUS_OK)
			: new GP_RTM_Result("", GP_GamesStatusCodes.STATUS_REAL_TIME_ROOM_NOT_JOINED);
		currentRoom = null;
		ActionLeftRoom(result);
	}

	/// <summary>
	/// Nothing reaches other players, and this stub never raises ActionDataRecieved.
	/// </summary>
	public void SendDataToPlayers(byte[] data, GP_RTM_PackageType sendType, params string[] playerIds) {
		SentPackages.Add(new SentPackage { bytes = data, type = sendType, recipients = playerIds });
		Debug.Log("GooglePlayRTM: sent " + data.Length + " bytes to " + string.Join(",", playerIds));
	}

	// Recipients recorded: the participant ids of everyone in the room but the local player; empty without a room.
	public void SendDataToAll(byte[] data, GP_RTM_PackageType sendType) {
		string local = LocalPlayerId();
		string[] others = currentRoom == null ? new string[0] : currentRoom.participants.Where(p => p.playerId != local).Select(p => p.id).ToArray();
		SentPackages.Add(new SentPackage { bytes = data, type = sendType, recipients = others });
		Debug.Log("GooglePlayRTM: sent " + data.Length + " bytes to all");
	}

	// The signed-in player's id, "local-player" when signed out.
	static string LocalPlayerId() {
		GooglePlayerTemplate player = GooglePlayManager.instance.player;
		return player != null ? player.playerId : "local-player";
	}

	/// <summary>
	/// This call and the two below only log, while the plug-in would join or decline the
	/// invitation's room or open the inbox; no room event fires here.
	/// </summary>
	public void AcceptInvitation(string invitationId) {
		Debug.Log("GooglePlayRTM: accept invitation " + invitationId);
	}

	public void DeclineInvitation(string invitationId) {
		Debug.Log("GooglePlayRTM: decline invitation " + invitationId);
	}

	public void OpenInvitationInBoxUI() {
		Debug.Log("GooglePlayRTM: invitation inbox");
	}
}
