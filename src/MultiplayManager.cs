/*
 * Wraps the Google Play real-time multiplayer service behind one persistent singleton that the
 * rest of the game calls and listens to. Callers authenticate through Connect, start matchmaking
 * with JoinRTMLobby, then send bytes or serialized DataFormat messages to the opponents held in
 * currentParticipants. Room and peer callbacks from the service, subscribed in OnEnable, fill and
 * update that list, track isMatchStarted and write the three status strings. The results go back
 * out through the static Action events. The incoming invitation flow walks the player through two
 * chained dialogs and remembers the pending invitation in inviteId between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnionAssets.FLE;

public class MultiplayManager : MonoSingleton<MultiplayManager>
{
	/// <summary>
	/// Reports the GameCentersManager authentication state, not whether a room or a peer is
	/// connected.
	/// </summary>
	public bool IsConnected
	{
		get
		{
			return MonoSingleton<GameCentersManager>.Instance.IsAuthenticated;
		}
	}

	public bool IsMatchStarted
	{
		get
		{
			return isMatchStarted;
		}
	}

	/// <summary>
	/// Every event starts as an empty lambda, so invoking one with no subscribers does nothing
	/// instead of throwing a NullReferenceException.
	/// </summary>
	public	static Action<bool>												OnConnectionSuccess = (b)=>{};
	public	static Action<List<GameCentersManager.PlayerInfo>> 				OnMatchStarted = (participants)=>{};
	public	static Action													OnMatchFailed = ()=>{};
	public	static Action<GameCentersManager.PlayerInfo,bool> 						OnParticipantStateChanged = (participant, isConnected)=>{};
	public	static Action<GameCentersManager.PlayerInfo,byte[]> 					OnDataReceived = (participant, bytes)=>{};
	public	static Action													OnLocalPlayerLeftRoom = ()=>{};

	/// <summary>
	/// Returns the live list. Match-start handlers that assign a new list leave an earlier caller's
	/// reference pointing at the old one.
	/// </summary>
	public	List<GameCentersManager.PlayerInfo> 												CurrentParticipants
	{
		get
		{
			return currentParticipants;
		}
	}
	
	private	bool 																	isMatchStarted = false;
	
	public  string 																	statusMessage = string.Empty;
	public 	string																	roomStatusMessage = string.Empty;
	public 	string																	updateStatusMessage = string.Empty;

	/// <summary>
	/// Each finder does a linear scan and returns the first match, or null when no participant
	/// matches or the list is empty.
	/// </summary>
	public	GameCentersManager.PlayerInfo													FindParticipantByGK_Player( GK_Player player )
	{
		return currentParticipants.Where( p => p.ToGK_Player().Id == player.Id ).FirstOrDefault();
	}

	public	GameCentersManager.PlayerInfo													FindParticipantByGPTemplate( GooglePlayerTemplate template )
	{
		return currentParticipants.Where( p => p.ToGPTemplate().playerId == template.playerId ).FirstOrDefault();
	}

	public	GameCentersManager.PlayerInfo													FindParticipantByPlayerId( string playerId )
	{
		return currentParticipants.Where( p => p.PlayerId == playerId ).FirstOrDefault();
	}

	public	GameCentersManager.PlayerInfo													FindParticipantByParticipantId( string participantId )
	{
		return  currentParticipants.Where( p => p.ParticipantId == participantId ).FirstOrDefault();
	}

	private void Awake()
	{
		// Keeps the manager and its event subscriptions alive across scene loads.
		DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	private void Start () { 
	}
	
	// Update is called once per frame
	private void Update () {
	}

	/// <summary>
	/// Each handler added here must be removed in OnDisable. Otherwise a disable and enable cycle
	/// would register a second copy, and every callback would run twice.
	/// </summary>
	private  void OnEnable() {
		GameCentersManager.OnPlayerAuthenticated += HandlePlayerAuthenticated;

		GooglePlayRTM.ActionWatingRoomIntentClosed += 			HandleWaitingRoomClosed;

		GooglePlayInvitationManager.ActionInvitationReceived += 		OnInvite;
		GooglePlayInvitationManager.ActionInvitationAccepted += 		ActionInvitationAccepted;
		
		GooglePlayRTM.ActionRoomCreated += 		OnRoomCreated;
		GooglePlayRTM.ActionRoomConnected += 	OnRoomConnected;
		GooglePlayRTM.ActionRoomUpdated += 		OnRoomUpdated;
		GooglePlayRTM.ActionRoomConnecting += 	OnRoomConnecting;

		GooglePlayRTM.ActionRoomAutomatching +=	OnRoomAutomatching;
		GooglePlayRTM.ActionPeerLeft +=			OnPeerLeft;
		GooglePlayRTM.ActionLeftRoom += 		OnLeftRoom;
		GooglePlayRTM.ActionPeerJoined += 		OnPeerJoined;
		GooglePlayRTM.ActionPeerDeclined += 	OnPeerDeclined;
		GooglePlayRTM.ActionPeersConnected +=	OnPeersConnected;
		GooglePlayRTM.ActionPeersDisconnected += OnPeersDisconnected;
		GooglePlayRTM.ActionPeerInvitedToRoom += OnPeerInvitedToRoom;
		GooglePlayRTM.ActionDataRecieved += 		OnGPDataReceived;

		// If authentication finished before this component was enabled, that event was missed, so
		// success is reported straight away.
		if( MonoSingleton<GameCentersManager>.Instance.IsAuthenticated )
		{
			OnConnectionSuccess.Invoke( true );
		}
	}
	
	private 	void OnDisable() {
		GameCentersManager.OnPlayerAuthenticated -= HandlePlayerAuthenticated;

		GooglePlayRTM.ActionWatingRoomIntentClosed -= 			HandleWaitingRoomClosed;

		GooglePlayInvitationManager.ActionInvitationReceived -= OnInvite;
		GooglePlayInvitationManager.ActionInvitationAccepted -= ActionInvitationAccepted;
		
		GooglePlayRTM.ActionRoomCreated -= 		OnRoomCreated;
		GooglePlayRTM.ActionRoomConnected -= 	OnRoomConnected;
		GooglePlayRTM.ActionRoomUpdated -= 		OnRoomUpdated;
		GooglePlayRTM.ActionRoomConnecting -= 	OnRoomConnecting;
		
		GooglePlayRTM.ActionRoomAutomatching -=	OnRoomAutomatching;
		GooglePlayRTM.ActionPeerLeft -=			OnPeerLeft;
		GooglePlayRTM.ActionLeftRoom -= 		OnLeftRoom;
		GooglePlayRTM.ActionPeerJoined -= 		OnPeerJoined;
		GooglePlayRTM.ActionPeerDeclined -= 	OnPeerDeclined;
		GooglePlayRTM.ActionPeersConnected -=	OnPeersConnected;
		GooglePlayRTM.ActionPeersDisconnected -= OnPeersDisconnected;
		GooglePlayRTM.ActionPeerInvitedToRoom -= OnPeerInvitedToRoom;
		GooglePlayRTM.ActionDataRecieved -= 		OnGPDataReceived;
	}
	
	private	List<GameCentersManager.PlayerInfo> 											currentParticipants = new List<GameCentersManager.PlayerInfo>();

	public 	void																	Connect()
	{
		// Only the status strings and the match flag are reset here. The participant list is kept.
		Reset();

		// If Google Play is already connected, invitation listening and the friend load start now
		// instead of waiting for a connection callback.
		if( GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED )
		{
			OnPlayerConnected();
		}	

		MonoSingleton<GameCentersManager>.Instance.Init();

	}

	public	void																	Reset()
	{
		statusMessage = string.Empty;
		roomStatusMessage = string.Empty;
		updateStatusMessage = string.Empty;

		isMatchStarted = false;
	}

	
	/// <summary>
	/// Player counts include the local player.
	/// </summary>
	private int 												MIN_PLAYER_NUM = 2;
	private int													MAX_PLAYER_NUM = 2;
	public	void																JoinRTMLobby( int minPlayerNum, int maxPlayerNum, int playerGroup, int playerAttributes )
	{
		currentParticipants.Clear();
		
		isMatchStarted = false;

		// Clears the participant list left from any earlier match, so OnRoomConnected can append
		// this room's opponents to an empty list.
		roomStatusMessage = LocalizationHelper.__( "FINDING_OPPONENT" );

		// Zero means "not set" for both the attribute mask and the group, so neither call is made
		// with zero.
		if( playerAttributes != 0 )
		{
			GooglePlayRTM.instance.SetExclusiveBitMask( playerAttributes );
		}
		
		if( playerGroup != 0 )
		{
			GooglePlayRTM.instance.SetVariant( playerGroup );
		}
	
		// The service takes opponent counts, so one is subtracted for the local player. For
		// example, the default 2 and 2 become FindMatch(1, 1), which asks for exactly one
		// opponent.
		GooglePlayRTM.instance.FindMatch( minPlayerNum - 1, maxPlayerNum - 1 );

	}

	public	void																JoinRTMLobby( int minPlayerNum, int maxPlayerNum )
	{
		JoinRTMLobby( minPlayerNum, maxPlayerNum, 0, 0 );
	}

	public	void																JoinRTMLobby()
	{
		JoinRTMLobby( MIN_PLAYER_NUM, MAX_PLAYER_NUM, 0, 0 );	
	}

	public	void																ExitLobby()
	{
		// Leaves the room being matched and clears the status texts.
		if( GooglePlayRTM.HasInstance )
		{
			GooglePlayRTM.instance.LeaveRoom();
		}

		Reset();
	}

	public	void																LeaveRoom( )
	{
		// Returns early unless a match is running, so calling it twice leaves the room and raises
		// OnLocalPlayerLeftRoom only once. OnLeftRoom raises the same event again when the service
		// reports that the room was left.
		if( isMatchStarted == false ) return;
		
		isMatchStarted = false;
		
		if( GooglePlayRTM.HasInstance )
		{
			GooglePlayRTM.instance.LeaveRoom();
		}
		
		currentParticipants.Clear();

		OnLocalPlayerLeftRoom();
	}

	public	void																SendReliableData( byte[] bytes, List<GameCentersManager.PlayerInfo> participants )
	{
		// Without a GooglePlayRTM instance the message is dropped with no error. Recipients are
		// addressed by the ParticipantId that OnRoomConnected stored on each opponent.
		if( GooglePlayRTM.HasInstance )
		{
		GooglePlayRTM.instance.SendDataToPlayers( 
			bytes, 
			GP_RTM_PackageType.RELIABLE, 
			participants.Select( p => p.ParticipantId ).ToArray() );
		}
	}
	
	public	void																SendReliableData( MultiplayMessageProtocol.DataFormat dataFormat, List<GameCentersManager.PlayerInfo> participants )
	{
		// Serializes with BinarySerializer and delegates to the byte overload. The same pattern is
		// used by the three other DataFormat overloads.
		byte[] bytes = BinarySerializer.Serialize( dataFormat );
		SendReliableData( bytes, participants );
	}

	public	void																SendUnreliableData( byte[] bytes, List<GameCentersManager.PlayerInfo> participants )
	{
		if( GooglePlayRTM.HasInstance )
		{
			GooglePlayRTM.instance.SendDataToPlayers( 
				bytes, 
				GP_RTM_PackageType.UNRELIABLE, 
				participants.Select( p => p.ParticipantId ).ToArray() );
		}
	}
	
	public	void																SendUnreliableData( MultiplayMessageProtocol.DataFormat dataFormat, List<GameCentersManager.PlayerInfo> participants )
	{	
		byte[] bytes = BinarySerializer.Serialize( dataFormat );
		SendUnreliableData( bytes, participants );
	}

	public	void																SendReliableDataToAll( byte[] bytes )
	{
		// Broadcasts to everyone in the current room, without looking at currentParticipants.
		if( GooglePlayRTM.HasInstance )
		{
			GooglePlayRTM.instance.SendDataToAll( 
				bytes, 
				GP_RTM_PackageType.RELIABLE );
		}
	}

	public	void																SendReliableDataToAll(MultiplayMessageProtocol.DataFormat dataFormat)
	{
		byte[] bytes = BinarySerializer.Serialize( dataFormat );
		SendReliableDataToAll( bytes );
	}

	public	void																SendUnreliableDataToAll( byte[] bytes )
	{
		if( GooglePlayRTM.HasInstance )
		{
			GooglePlayRTM.instance.SendDataToAll( 
				bytes, 
				GP_RTM_PackageType.UNRELIABLE );
		}
	}

	public	void																SendUnreliableDataToAll(MultiplayMessageProtocol.DataFormat dataFormat)
	{
		byte[] bytes = BinarySerializer.Serialize( dataFormat );
		SendUnreliableDataToAll( bytes );
	}
	
	private	void																HandlePlayerAuthenticated( bool b )
	{
		OnConnectionSuccess( b );
	}

	/// <summary>
	/// The match flag is cleared first, because CheckForMatchStart only returns true while
	/// IsMatchStarted is false.
	/// </summary>
	private void 																HandleActionMatchStarted( GK_RTM_MatchStartedResult result )
	{		
		currentParticipants.Clear();

		isMatchStarted = false;
		if (result.IsSucceeded)
		{
			// A succeeded result still fails when the current match expects more players.
			bool isAllConnected = CheckForMatchStart();		
			if( isAllConnected == false )
			{
				OnMatchFailed();
				return;
			}
			
			Debug.Log("Match Started let's play now.  Others players count: " + result.Match.Players.Count );
		
			List<GameCentersManager.PlayerInfo> participants = new List<GameCentersManager.PlayerInfo>();
			// Every reported player is marked connected, since the match only starts once no
			// players are still expected.
			foreach(GK_Player player in result.Match.Players)
			{
				GameCentersManager.PlayerInfo pInfo = new GameCentersManager.PlayerInfo( player );
				pInfo.IsConnected = true;
				participants.Add( pInfo );
				
				Debug.Log( pInfo.PlayerId + ":" + pInfo.DisplayName );
			}
			
			// Assigns a new list rather than filling the old one.
			currentParticipants = participants;
			
			isMatchStarted = true;

			OnMatchStarted( participants );
		}
		else
		{
			isMatchStarted = false;

			OnMatchFailed();

			roomStatusMessage = string.Empty;
			Debug.Log("Match Started Error " + result.Error.Description );
			return;
		}	
	}

	/// <summary>
	/// Unlike the handler above, this one never checks the expected player count, and it leaves
	/// IsConnected at whatever PlayerInfo sets.
	/// </summary>
	private void 																HandleActionMatchStarted_Fake( GK_RTM_MatchStartedResult_Fake result )
	{
		
		currentParticipants.Clear();

		if (result.IsSucceeded)
		{
			Debug.Log("Match Started  Others players count: " + result.Match.Players.Count );
			
			List<GameCentersManager.PlayerInfo> participants = new List<GameCentersManager.PlayerInfo>();
			foreach(GK_Player player in result.Match.Players)
			{
				GameCentersManager.PlayerInfo pInfo = new GameCentersManager.PlayerInfo( player );
				participants.Add( pInfo );
			}

			currentParticipants = participants;

			isMatchStarted = true;

			OnMatchStarted( participants );
		}
		else
		{
			isMatchStarted = false;

			OnMatchFailed();
			Debug.Log("Match Started Error " + result.Error.Description );
			return;
		}	
	}
	
	private void 																HandleActionMatchFailed( ISN_Error error ) {
		Debug.Log("Match Failed " + error.Code + " " + error.Description );

		isMatchStarted = false;
		OnMatchFailed();
	}

	private void 																HandleActionDataReceived( GK_Player player, byte[] data ) {
	}

	private void																	HandleActionPlayerStateChanged( GK_Player player, GK_PlayerConnectionState state, GK_RTM_Match match )
	{
		// State changes for players who are not in the current participant list are ignored.
		GameCentersManager.PlayerInfo participant = FindParticipantByGK_Player( player );

		if( participant == null )
		{
			return;
		}
	
		// States other than Connected and Disconnected change nothing but are still logged.
		switch( state )
		{
		case GK_PlayerConnectionState.Connected:
			participant.IsConnected = true;
			OnParticipantStateChanged( participant, true );
			break;
			
		case GK_PlayerConnectionState.Disconnected:
			participant.IsConnected = false;
			OnParticipantStateChanged( participant, false );
			break;
		}

		Debug.Log( "State changed:" + player.Id + " State:" + state + " Match:" + match.ExpectedPlayerCount );
	}

	private bool																	CheckForMatchStart()
	{
		// True only when no match is flagged as running and the match expects no further players.
		// For example, an ExpectedPlayerCount of 1 returns false.
		GK_RTM_Match match = GameCenter_RTM.instance.CurrentMatch;
		if( IsMatchStarted == false && match.ExpectedPlayerCount == 0 )
		{
			return true;
		}

		return false;
	}

	private void																	HandleActionPlayerAcceptedInvitation( GK_MatchType type, GK_Invite invite )
	{
		if( type == GK_MatchType.RealTime )
		{
			// The invite is accepted only when the ConsumeOrRefuel callback reports true.
			// Otherwise the invitation is dropped with no further action.
			MonoSingleton<BattleHelper>.Instance.ConsumeOrRefuel( 
				(b)=>
				{
					if( b )
					{
						bool isDefaultUI = true;					
						GameCenter_RTM.instance.StartMatchWithInvite( invite, isDefaultUI );
					}
				}              
			);
		}
	}

	private void 																	OnPlayerDisconnected() {
	}
		
	private void 																	OnPlayerConnected() {
		// Listens for invitations and starts a friend list load. The handler is added right before
		// the load, so the result can reach it.
		GooglePlayInvitationManager.instance.RegisterInvitationListener();
		//load friends
		GooglePlayManager.ActionFriendsListLoaded += 															OnFriendListLoaded;

		GooglePlayManager.instance.LoadFriends();
	}


	private void 			OnFriendListLoaded( GooglePlayResult result) 
	{		
		Debug.Log( "OnFriendListLoaded: " + result.message );
		// The handler removes itself, so each LoadFriends call gets exactly one callback. A later
		// OnPlayerConnected adds it again.
		GooglePlayManager.ActionFriendsListLoaded -= OnFriendListLoaded;
		
		if(result.isSuccess) 
		{
			Debug.Log("Friends Load Success");
		}
	}
	
	[Obsolete]
	private void OnConnectionResult(CEvent e) {
		GooglePlayConnectionResult result = e.data as GooglePlayConnectionResult;
		Debug.Log(result.code.ToString());
	}
		
	private void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
	}

	/// <summary>
	/// Holds the newest real-time invitation between OnInvite and the second dialog. A newer invite
	/// overwrites it before that dialog resolves.
	/// </summary>
	private string inviteId;

	private void 																	OnInvite(GP_Invite invitation) {
		// Turn-based and other invitation types are ignored.
		if (invitation.InvitationType != GP_InvitationType.TYPE_REAL_TIME)
			return;

		inviteId = invitation.Id;
		// Choosing the first button opens the accept or decline dialog. Choosing the second opens
		// the invitation inbox (see OnInvDialogComplete).
		AndroidDialog dialog = AndroidDialog.Create("Invite", "You have new invite from: " + invitation.Participant.DisplayName, "Manage Manually", "Open Google Inbox");		
		dialog.ActionComplete += OnInvDialogComplete;
	}

	private void 																	ActionInvitationAccepted(GP_Invite invitation) {
		Debug.Log("ActionInvitationAccepted called");
		if (invitation.InvitationType != GP_InvitationType.TYPE_REAL_TIME)
			return;

		Debug.Log("Starting The Game");
		
		GooglePlayRTM.instance.AcceptInvitation(invitation.Id);
	}

	private 	void 																OnRoomCreated( GP_GamesStatusCodes code )
	{
		// A new room begins with no opponents and no running match.
		currentParticipants.Clear();
		
		isMatchStarted = false;
		statusMessage = "OnRoomCreated:" + code.ToString();

		if (code != GP_GamesStatusCodes.STATUS_OK)
		{		
			OnMatchFailed();
			return;
		}
		else
		{
			// After a successful creation the service's waiting room is shown. Closing it is
			// handled by HandleWaitingRoomClosed.
			GooglePlayRTM.instance.ShowWaitingRoomIntent();			
		}
	}

	private 	void 																OnRoomConnected( GP_GamesStatusCodes code )
	{
		statusMessage = "OnRoomConnected:" + code.ToString();

		if (code != GP_GamesStatusCodes.STATUS_OK)
		{			
			isMatchStarted = false;

			roomStatusMessage = LocalizationHelper.__( "MATCH_FAILED" );
			
			OnMatchFailed();
			return;
		}
		else
		{
			// The local player is found by matching the player id. Their room participant id is
			// stored on LocalPlayerInfo, and everyone else is added as an opponent. For example, a
			// two-player room leaves one entry in currentParticipants.
			foreach( GP_Participant p in GooglePlayRTM.instance.currentRoom.participants )
			{
				if( GooglePlayManager.Instance.player.playerId == p.playerId )
				{
					MonoSingleton<GameCentersManager>.Instance.LocalPlayerInfo.ParticipantId = p.id;
				}
				else
				{
					GameCentersManager.PlayerInfo opponent = new GameCentersManager.PlayerInfo( p );
					// Opponents are appended without clearing, so this relies on OnRoomCreated or
					// JoinRTMLobby having emptied the list first.
					currentParticipants.Add( opponent );
				}
			}

			isMatchStarted = true;

			Debug.Log( "OnRoomConnected" ); 

			roomStatusMessage = LocalizationHelper.__( "PREPARING_BATTLE" );		

			OnMatchStarted( currentParticipants );
		}
		
		
	}

	private 	void 																OnRoomConnected_Fake( GP_GamesStatusCodes code )
	{
		if (code != GP_GamesStatusCodes.STATUS_OK)
		{			
			isMatchStarted = false;
			OnMatchFailed();
			return;
		}
		else
		{
			// Every participant in this room is added, with no check for the local player.
			foreach( GP_Participant p in SA_Singleton<GooglePlayRTM_Fake>.Instance.currentRoom.participants )
			{
				GameCentersManager.PlayerInfo opponent = new GameCentersManager.PlayerInfo( p );
				currentParticipants.Add( opponent );
			}
					
			isMatchStarted = true;
			
			OnMatchStarted( currentParticipants );
		}
		
		
	}
	
	private 	void 																OnRoomUpdated( GP_RTM_Room room )
	{
		// Produces "roomId:participantCount:status", for example "r1:2:...", for display.
		updateStatusMessage = room.id + ":" + room.participants.Count +  ":" + room.status;
	}

	private 	void 																OnRoomAutomatching()
	{
		statusMessage = "OnRoomAutomatching";
	}
	
	private 	void 																OnRoomConnecting()
	{
		statusMessage = "OnRoomConnecting";
	}
	
	private 	void 																OnJoinedRoom(GP_GamesStatusCodes code)
	{
		statusMessage = "OnJoinedRoom:" + code.ToString();
	}
	
	private 	void 																OnLeftRoom(GP_RTM_Result result)
	{
		statusMessage = "OnLeftRoom:" + result.roomId + ":" +  result.status;
		
		OnLocalPlayerLeftRoom();
	}

	private 	void 																OnPeerDeclined(string[] peerIds)
	{
		// Each peer callback replaces statusMessage and then appends every id followed by a colon.
		// For example, ids a and b give "OnPeerDeclined:a:b:".
		statusMessage = "OnPeerDeclined:";
		foreach( string peerId in peerIds )
		{
			statusMessage += peerId + ":";
		}
	}
	
	private 	void 																OnPeerInvitedToRoom(string[] peerIds)
	{
		statusMessage = "OnPeerInvitedToRoom:";
		foreach( string peerId in peerIds )
		{
			statusMessage += peerId + ":";
		}
	}
	
	private 	void 																OnPeerJoined(string[] peerIds)
	{
		statusMessage = "OnPeerJoined:";
		foreach( string peerId in peerIds )
		{
			statusMessage += peerId + ":";
		}
	}
		
	/// <summary>
	/// Marks the peer as disconnected and reports it, leaving it in the list.
	/// </summary>
	private 	void 																OnPeerLeft(string[] peerIds)
	{
		statusMessage = "OnPeerLeft:";
		foreach( string peerId in peerIds )
		{
			statusMessage += peerId + ":";
			// Ids that are not in the participant list still appear in the status text but raise
			// no event.
			GameCentersManager.PlayerInfo pInfo = FindParticipantByParticipantId( peerId );
			if( pInfo != null )
			{
				pInfo.IsConnected = false;
				OnParticipantStateChanged( pInfo, false );
			}
		}
	}
		
	private 	void 																OnPeersConnected(string[] peerIds)
	{
		statusMessage = "OnPeerConnected:";
		foreach( string peerId in peerIds )
		{
			statusMessage += peerId + ":";
		}
	}
		
	private 	void 																OnPeersDisconnected(string[] peerIds)
	{
		statusMessage = "OnPeerDisconnected:";
		foreach( string peerId in peerIds )
		{
			statusMessage += peerId + ":";
		}
	}

	void 																			OnInvDialogComplete(AndroidDialogResult result) {
		switch(result){
		// YES here is the first button of the OnInvite dialog, "Manage Manually", and it opens a
		// second dialog. NO opens the invitation inbox.
		case AndroidDialogResult.YES:
			AndroidDialog dialog = AndroidDialog.Create("Manage Invite", "Would you like to accept this invite?", "Accept", "Decline");
			dialog.ActionComplete += OnInvManageDialogComplete;
			break;
		case AndroidDialogResult.NO:
			GooglePlayRTM.instance.OpenInvitationInBoxUI();
			break;
		}
	}
	
	void 																			OnInvManageDialogComplete(AndroidDialogResult result) {
		switch(result){
		case AndroidDialogResult.YES:
			// Acts on the invitation stored in inviteId by the latest OnInvite.
			GooglePlayRTM.instance.AcceptInvitation(inviteId);
			break;
		case AndroidDialogResult.NO:
			GooglePlayRTM.instance.DeclineInvitation(inviteId);
			break;
		}
	}

	private void 																	OnGPDataReceived( GP_RTM_Network_Package package )
	{
		// Packets from ids that are not in currentParticipants are dropped. These include anything
		// that arrives before OnRoomConnected has filled the list.
		GameCentersManager.PlayerInfo sender = currentParticipants.Where( p => p.ParticipantId == package.participantId ).FirstOrDefault();

		if( sender!= null )
		{
			OnDataReceived( sender, package.buffer );
		}
	}

	public 		void 															HandleWaitingRoomClosed( AndroidActivityResult result )
	{
		// Clears the "finding opponent" text whatever result the waiting room returns.
		roomStatusMessage = string.Empty;
	}

	public void 															HandleSentDataReceived_Fake(string senderId, byte[] data)
	{
	}

	public	void	NotifySendDataToFakeClient( GameCentersManager.PlayerInfo sender, GameCentersManager.PlayerInfo receiver, byte[] data )
	{
	}
}
