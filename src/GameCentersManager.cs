/*
 * Wraps Google Play sign-in and its services behind one singleton that survives scene loads. Init
 * connects once and creates the Google Play manager. The connection result event then sets the
 * authenticated flag, snapshots the local player into a PlayerInfo and raises
 * OnPlayerAuthenticated with the outcome. Disconnect clears that state so that Init can connect
 * again. Leaderboard and achievement calls are forwarded to the Google Play manager, and score and
 * achievement submissions are dropped unless the connection state is connected.
 */
using UnityEngine;
using System;

public class GameCentersManager : MonoSingleton<GameCentersManager>
{
    bool isInit = false;
    bool isAuthenticated = false;
    PlayerInfo localPlayerInfo = new PlayerInfo();

    /// <summary>
    /// Starts as an empty delegate so it can be raised before anyone subscribes; it receives true
    /// when sign-in succeeded.
    /// </summary>
    public static Action<bool> OnPlayerAuthenticated = delegate(bool b) { };

    public bool IsAuthenticated { get { return isAuthenticated; } }
    public bool IsConnected { get { return isInit; } }
    public PlayerInfo LocalPlayerInfo { get{return localPlayerInfo;}}

    /// <summary>
    /// Keeps only the singleton instance across scene loads; a duplicate created by a later scene
    /// destroys its own GameObject.
    /// </summary>
    void Start()
    {
        if( this == Instance )
            DontDestroyOnLoad( gameObject );
        else
            Destroy( gameObject );
    }

    void Update()
    {
    }

    #region API
    /// <summary>
    /// These subscriptions are paired with the removals in OnDisable, so a disabled manager stops
    /// receiving connection events.
    /// </summary>
    void OnEnable()
    {
        GooglePlayConnection.ActionConnectionResultReceived += HandleConnectionResultReceived;
        GooglePlayConnection.ActionPlayerConnected += HandlePlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += HandlePlayerDisconnected;
        GooglePlayConnection.ActionConnectionStateChanged += HandleConnectionStateChanged;
    }

    void OnDisable()
    {
        GooglePlayConnection.ActionConnectionResultReceived -= HandleConnectionResultReceived;
        GooglePlayConnection.ActionPlayerConnected -= HandlePlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected -= HandlePlayerDisconnected;
        GooglePlayConnection.ActionConnectionStateChanged -= HandleConnectionStateChanged;
    }

    /// <summary>
    /// Repeated calls do nothing until Disconnect resets isInit. The flag is set before connecting,
    /// so it marks a connection that was started, not one that finished.
    /// </summary>
    public void Init()
    {
        if (isInit)
            return;
        isInit = true;
        SA_Singleton<GooglePlayConnection>.Instance.Connect();
        SA_Singleton<GooglePlayManager>.Instance.Create();
    }

    public void Disconnect()
    {
        // A fresh PlayerInfo drops the previous player's ids and names, and clearing isInit lets
        // the next Init reconnect.
        localPlayerInfo = new PlayerInfo();
        isInit = false;
        isAuthenticated = false;
        SA_Singleton<GooglePlayConnection>.Instance.Disconnect();
    }

    #endregion API

    #region event handles
    /// <summary>
    /// On success the local player is copied from GameCenterManager.Player. On failure only the
    /// flag is cleared and the earlier player info is kept. Listeners are notified in both cases.
    /// </summary>
    void HandleAuthFinished (ISN_Result result) {
        if (result.IsSucceeded)
        {
            isAuthenticated = true;
            localPlayerInfo = new PlayerInfo(GameCenterManager.Player);
        }
        else
            isAuthenticated = false;
        OnPlayerAuthenticated(result.IsSucceeded);
    }

    /// <summary>
    /// Feeds a synthetic successful result through the same path that a real authentication result
    /// takes.
    /// </summary>
    void HandleFakeAuthSucceeded()
    {
        ISN_Result result = new ISN_Result(true);
        HandleAuthFinished(result);
    }

    /// <summary>
    /// Google Play counterpart of HandleAuthFinished; on a successful connection it takes the
    /// player from GooglePlayManager.
    /// </summary>
    void HandleConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (result.IsSuccess)
        {
            isAuthenticated = true;
            localPlayerInfo = new PlayerInfo(GooglePlayManager.Instance.player);
        }
        else
            isAuthenticated = false;
        OnPlayerAuthenticated(result.IsSuccess);
    }

    void HandlePlayerConnected()
    {
    }

    void HandlePlayerDisconnected()
    {
    }

    void HandleConnectionStateChanged(GPConnectionState state)
    {
        switch (state)
        {
            case GPConnectionState.STATE_CONNECTED:
                break;
            case GPConnectionState.STATE_CONNECTING:
                break;
            case GPConnectionState.STATE_DISCONNECTED:
                break;
            case GPConnectionState.STATE_UNCONFIGURED:
                break;
        }
    }

    void HandleUserInfoLoaded(GK_UserInfoLoadResult result) {
        if (result.IsSucceeded) {
        }
    }
    #endregion event handles

    #region public function
    public void ShowLeaderBoards() {
        SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
    }

    public void ShowAchievements() {
        SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
    }

    /// <summary>
    /// When not connected the score is dropped and nothing is queued for later.
    /// </summary>
    public void SubmitScore(long score, string leaderBoardId) {
        if( GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED )
            SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(leaderBoardId, score);
    }

    public void UnlockAchievement (string achievementId) {
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
            SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById( achievementId );
    }

    /// <summary>
    /// Looks up the leaderboard through GooglePlayManager and passes the current player's all-time
    /// global score to the callback within the same call.
    /// </summary>
    public void LoadCurrentPlayerScore (string leaderboardId, Action<long> callback) {
        GPLeaderBoard board = SA_Singleton<GooglePlayManager>.Instance.GetLeaderBoard(leaderboardId);
        GPScore score = board.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
        callback(score.score);
    }

    /// <summary>
    /// Platform-neutral snapshot of a player; a default instance holds empty strings and false
    /// rather than nulls.
    /// </summary>
    public class PlayerInfo
    {
        public bool IsConnected = false;
        public string PlayerId = String.Empty;
        public string ParticipantId = String.Empty;
        public string DisplayName = String.Empty;
        public string Alias = String.Empty;
        public PlayerInfo()
        {
        }

        /// <summary>
        /// Copy constructor that copies every field into a separate instance.
        /// </summary>
        public PlayerInfo(PlayerInfo playerInfo)
        {
            PlayerId = playerInfo.PlayerId;
            ParticipantId = playerInfo.ParticipantId;
            DisplayName = playerInfo.DisplayName;
            Alias = playerInfo.Alias;
            IsConnected = playerInfo.IsConnected;
        }

        /// <summary>
        /// ParticipantId also takes the player id, since no separate participant id is given.
        /// </summary>
        public PlayerInfo(string playerId, string displayName, string alias, bool isConnected)
        {
            PlayerId = playerId;
            ParticipantId = playerId;
            DisplayName = displayName;
            Alias = alias;
            IsConnected = isConnected;
        }

        /// <summary>
        /// With a null player only a log line is written, and the instance stays at its empty
        /// defaults.
        /// </summary>
        public PlayerInfo(GK_Player gkPlayer)
        {
            if (gkPlayer != null) {
                PlayerId = gkPlayer.Id;
                ParticipantId = gkPlayer.Id;
                DisplayName = gkPlayer.DisplayName;
                Alias = gkPlayer.Alias;
                IsConnected = true;
            } else {
                Debug.Log("No GK_Player");
            }
        }
        /// <summary>
        /// Only an id and a name are taken from the template, so ParticipantId and Alias stay
        /// empty.
        /// </summary>
        public PlayerInfo(GooglePlayerTemplate template)
        {
            if (template != null) {
                PlayerId = template.playerId;
                DisplayName = template.name;
                IsConnected = true;
            }
        }
        public PlayerInfo(GP_Participant participant)
        {
            if (participant != null) {
                // A participant without a usable player id falls back to its participant id. For
                // example, playerId "-1" with id "p_2" gives PlayerId "p_2", while playerId "abc"
                // keeps "abc".
                if (participant.playerId == String.Empty || participant.playerId == "-1")
                    PlayerId = participant.id;
                else
                    PlayerId = participant.playerId;
                ParticipantId = participant.id;
                DisplayName = participant.DisplayName;
                // Only the joined status counts as connected; any other status gives false.
                IsConnected = participant.Status == GP_RTM_ParticipantStatus.STATUS_JOINED ? true : false;
            }
        }

        /// <summary>
        /// Rebuilds a Game Center player from the id, display name and alias; IsConnected is not
        /// carried over.
        /// </summary>
        public GK_Player ToGK_Player()
        {
            return new GK_Player(PlayerId, DisplayName, Alias);
        }
        public GooglePlayerTemplate ToGPTemplate()
        {
            // Only the id and display name are passed; the remaining template fields are empty
            // strings.
            return new GooglePlayerTemplate(PlayerId, DisplayName, String.Empty, String.Empty, String.Empty, String.Empty);
        }
        public GP_Participant ToGP_Participant()
        {
            // The participant is always built with the joined status, whatever IsConnected holds,
            // and ParticipantId is not passed on.
            return new GP_Participant(String.Empty, PlayerId, GP_RTM_ParticipantStatus.STATUS_JOINED.ToString(), String.Empty, String.Empty, DisplayName);
        }
    }
    #endregion public funciton

}
