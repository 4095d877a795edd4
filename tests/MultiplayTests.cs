/*
 * Exercises the multiplayer layer by calling MultiplayManager and feeding GooglePlayRTM and
 * GooglePlayInvitationManager callbacks by hand, then checking the packages recorded in
 * SentPackages, the events MultiplayManager raises and its status strings. Each test starts from a
 * fresh world and takes MultiplayManager.Instance after one frame. The matchmaking tests call
 * Connect before JoinRTMLobby, and only then send, receive or leave. Message bodies are checked by
 * wrapping them in a DataFormat and sending them through BinarySerializer and back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using PlayerInfo = GameCentersManager.PlayerInfo;

public class MultiplayTests {
	/// <summary>
	/// xUnit builds a new class instance for each test, so every test gets the manager of its own
	/// reset world.
	/// </summary>
	readonly MultiplayManager mm;

	public MultiplayTests () {
		Scene.Reset ();
		mm = MultiplayManager.Instance;
		// Advances one frame before any test uses the manager, as the Scene helpers do after
		// building objects.
		EngineHost.Step ();
	}

	/// <summary>
	/// Wraps the body as a sent message would be, serializes and deserializes it, then casts the
	/// body back to T; a body that comes back as another type makes the cast throw.
	/// </summary>
	static T RoundTrip<T> (T body) where T : IMultiplayMessageBodyType {
		return (T)BinarySerializer.Deserialize<MultiplayMessageProtocol.DataFormat> (BinarySerializer.Serialize (new MultiplayMessageProtocol.DataFormat (body))).body;
	}

	// Closes the dialog of that title with the user's answer; gives what was logged.
	static string Answer (string title, AndroidDialogResult result) {
		// Single throws if no dialog or more than one has this title, so each step of the invite
		// flow must leave exactly one such dialog open.
		AndroidDialog dialog = Object.FindObjectsOfType<AndroidDialog> ().Single (d => d.title == title);
		Object.DestroyImmediate (dialog.gameObject);
		// The answer is delivered after the dialog object is gone; the returned log is what the
		// invite tests search for accept and decline lines.
		return ServiceTests.Log (() => dialog.ActionComplete (result));
	}

	// Matchmaking starts the match with the opponent; data goes out and comes in; a peer leaves; the local player leaves.
	[Fact]
	public void MatchSendReceiveLeave () {
		List<PlayerInfo> started = null;
		// These events are static, so handlers added here stay subscribed; started stays null if
		// no match starts, and Assert.Single below then fails.
		MultiplayManager.OnMatchStarted += p => started = p;
		mm.Connect ();
		mm.JoinRTMLobby ();
		// No frame is stepped: Connect and JoinRTMLobby alone bring the match to its started
		// state.
		Assert.True (mm.IsConnected && mm.IsMatchStarted);
		PlayerInfo opponent = Assert.Single (started);
		Assert.Equal (new[] { "opponent-1", "participant-1" }, new[] { opponent.PlayerId, opponent.ParticipantId });
		Assert.True (opponent.IsConnected);
		// The local player holds participant-0, the opponent participant-1.
		Assert.Equal ("participant-0", GameCentersManager.Instance.LocalPlayerInfo.ParticipantId);
		Assert.Equal ("OnRoomConnected:STATUS_OK", mm.statusMessage);
		Assert.Equal (LocalizationHelper.__ ("PREPARING_BATTLE"), mm.roomStatusMessage);

		GooglePlayRTM rtm = GooglePlayRTM.instance;
		mm.SendReliableData (new MultiplayMessageProtocol.DataFormat (new MultiplayMessageBodyTypeString ("go")), mm.CurrentParticipants);
		mm.SendUnreliableDataToAll (new byte[] { 1, 2 });
		mm.SendUnreliableData (new byte[] { 4 }, mm.CurrentParticipants);
		// SentPackages keeps sends in call order: 0 is the reliable send, 1 the send to all, 2 the
		// unreliable send to the participant list.
		GooglePlayRTM.SentPackage one = rtm.SentPackages[0], all = rtm.SentPackages[1];
		Assert.Equal (GP_RTM_PackageType.RELIABLE, one.type);
		// Sends go to room participant ids, not player ids.
		Assert.Equal (new[] { "participant-1" }, one.recipients);
		Assert.Equal (new[] { "participant-1" }, rtm.SentPackages[2].recipients);
		Assert.Equal ("go", ((MultiplayMessageBodyTypeString)BinarySerializer.Deserialize<MultiplayMessageProtocol.DataFormat> (one.bytes).body).s);
		Assert.Equal (GP_RTM_PackageType.UNRELIABLE, all.type);
		Assert.Equal (new[] { "participant-1" }, all.recipients);
		Assert.Equal (new byte[] { 1, 2 }, all.bytes);

		PlayerInfo from = null;
		byte[] got = null;
		MultiplayManager.OnDataReceived += (p, b) => { from = p; got = b; };
		// A package from an id that is not in the room raises no OnDataReceived, so from stays
		// null.
		GooglePlayRTM.ActionDataRecieved (new GP_RTM_Network_Package ("participant-9", new byte[] { 9 }));
		Assert.Null (from);
		GooglePlayRTM.ActionDataRecieved (new GP_RTM_Network_Package ("participant-1", new byte[] { 3 }));
		// The sender maps back to the same PlayerInfo instance OnMatchStarted gave, not a copy
		// with equal ids.
		Assert.Same (opponent, from);
		Assert.Equal (new byte[] { 3 }, got);

		bool? state = null;
		// Records the connection flag only for the opponent and null for anyone else, so a false
		// below proves the opponent itself was reported as gone.
		MultiplayManager.OnParticipantStateChanged += (p, c) => state = p == opponent ? c : null;
		GooglePlayRTM.ActionPeerLeft (new[] { "participant-1" });
		Assert.False (state);
		Assert.False (opponent.IsConnected);

		int left = 0;
		MultiplayManager.OnLocalPlayerLeftRoom += () => left++;
		mm.LeaveRoom ();
		mm.LeaveRoom ();
		// Raised by the service's left-room answer and by LeaveRoom itself; the second call does nothing.
		Assert.Equal (2, left);
		// After leaving, the service has no room and the manager keeps no participants.
		Assert.Null (rtm.currentRoom);
		Assert.Empty (mm.CurrentParticipants);
		Assert.False (mm.IsMatchStarted);
	}

	// ExitLobby leaves the room and clears the status; a room that fails to be made or connected fails the match.
	[Fact]
	public void ExitLobbyAndFailures () {
		mm.Connect ();
		mm.JoinRTMLobby ();
		mm.ExitLobby ();
		Assert.Null (GooglePlayRTM.instance.currentRoom);
		// Concatenation checks all three strings at once; a null string also concatenates as
		// empty, so this cannot tell null from "".
		Assert.Equal ("", mm.statusMessage + mm.roomStatusMessage + mm.updateStatusMessage);
		Assert.False (mm.IsMatchStarted);
		int failed = 0;
		MultiplayManager.OnMatchFailed += () => failed++;
		// Failure callbacks still arrive after ExitLobby; each one raises OnMatchFailed once, and
		// the count goes 1 then 2.
		GooglePlayRTM.ActionRoomCreated (GP_GamesStatusCodes.STATUS_INTERNAL_ERROR);
		Assert.Equal (1, failed);
		Assert.Equal ("OnRoomCreated:STATUS_INTERNAL_ERROR", mm.statusMessage);
		GooglePlayRTM.ActionRoomConnected (GP_GamesStatusCodes.STATUS_INTERNAL_ERROR);
		Assert.Equal (2, failed);
		Assert.Equal (LocalizationHelper.__ ("MATCH_FAILED"), mm.roomStatusMessage);
	}

	// A real-time invite opens "Invite"; YES opens "Manage Invite" whose YES accepts and NO declines; turn-based ones are ignored.
	[Fact]
	public void Invitations () {
		GP_Participant friend = new GP_Participant ("p-friend", "friend", "STATUS_JOINED", "", "", "Friend");
		// A turn-based invite opens no dialog at all.
		GooglePlayInvitationManager.ActionInvitationReceived (new GP_Invite ("turn", GP_InvitationType.TYPE_TURN_BASED, friend));
		Assert.Null (Object.FindObjectOfType<AndroidDialog> ());
		GooglePlayInvitationManager.ActionInvitationReceived (new GP_Invite ("inv1", GP_InvitationType.TYPE_REAL_TIME, friend));
		Assert.Contains ("Friend", Object.FindObjectOfType<AndroidDialog> ().message);
		// The first dialog's own log is not checked; its YES only leads to the "Manage Invite"
		// dialog.
		Answer ("Invite", AndroidDialogResult.YES);
		Assert.Contains ("accept invitation inv1", Answer ("Manage Invite", AndroidDialogResult.YES));
		GooglePlayInvitationManager.ActionInvitationReceived (new GP_Invite ("inv2", GP_InvitationType.TYPE_REAL_TIME, friend));
		Answer ("Invite", AndroidDialogResult.YES);
		Assert.Contains ("decline invitation inv2", Answer ("Manage Invite", AndroidDialogResult.NO));
		// An invite accepted through the service callback is accepted at once, with no dialog.
		Assert.Contains ("accept invitation inv3", ServiceTests.Log (() =>
			GooglePlayInvitationManager.ActionInvitationAccepted (new GP_Invite ("inv3", GP_InvitationType.TYPE_REAL_TIME, friend))));
	}

	// Each message body comes back whole through BinarySerializer; hp travels under the key "h".
	[Fact]
	public void MessageBodiesRoundTrip () {
		GameObject car = new GameObject ("Car");
		Rigidbody body = car.AddComponent<Rigidbody> ();
		car.transform.position = new Vector3 (1, 2, 3);
		car.transform.rotation = Quaternion.Euler (0, 90, 0);
		body.velocity = new Vector3 (4, 0, 5);
		body.angularVelocity = new Vector3 (0, 1, 0);
		// The pose and velocities come from the transform and its Rigidbody; the last three
		// arguments come back as ia, st and hp.
		MultiplayMessageBodyTypeRigidboyTransform sent = new MultiplayMessageBodyTypeRigidboyTransform (car.transform, new Vector2 (0.5f, -1), 2, 42);
		MultiplayMessageBodyTypeRigidboyTransform t = RoundTrip (sent);
		Assert.Equal (new object[] { car.transform.position, car.transform.rotation, body.velocity, body.angularVelocity, new Vector2 (0.5f, -1), 2, 42 },
			new object[] { t.p, t.r, t.v, t.av, t.ia, t.st, t.hp });
		// GetObjectData is called directly to read the key names of the serialized form.
		SerializationInfo info = new SerializationInfo (sent.GetType (), new FormatterConverter ());
		sent.GetObjectData (info, new StreamingContext ());
		Assert.Equal (42, info.GetInt32 ("h"));
		MultiplayMessageBodyTypePlayerStatus s = RoundTrip (new MultiplayMessageBodyTypePlayerStatus ("opponent-1", 80, 15));
		Assert.Equal (new object[] { "opponent-1", 80, 15 }, new object[] { s.PlayerId, s.HP, s.Damage });
		Assert.Equal ("go", RoundTrip (new MultiplayMessageBodyTypeString ("go")).s);
	}
}
