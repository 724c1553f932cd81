/*
 * Wraps Google Play Games sign-in, achievements, leaderboards, cloud saves and real-time quick
 * matches behind one singleton. InitializeGPGS must run first to configure and activate the
 * platform. LoginGPGS then sets IsLogin, which the achievement, leaderboard, save and quick-match
 * methods check before calling the platform; the UI-facing methods try to sign in first when it is
 * false. Saving and loading open one slot named "SaveFile" with automatic conflict resolution,
 * then chain callbacks that either commit bytes from PlayerMgr or feed the bytes read back into
 * PlayerMgr and refresh the UI. The nested VersusListener handles room events and exchanges
 * packets made of a 4-byte id followed by UTF-8 JSON.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using GameDataBundle;

// 계정 연결 및 Save Play Game
public class GPGSMgr : SingleTon<GPGSMgr>
{
    /// <summary>
    /// Created on the first CreateQuickGame call and reused by later ones, so its public fields
    /// keep whatever values earlier room callbacks left in them.
    /// </summary>
    VersusListener vsListener;

    /// <summary>
    /// Set true only by a successful LoginGPGS and false by InitializeGPGS and LogoutGPGS; the
    /// methods here read this flag instead of asking the platform.
    /// </summary>
    public bool IsLogin { get; set; }

    public void InitializeGPGS()
    {
        // Starts signed out; nothing but a successful LoginGPGS callback sets the flag back to
        // true.
        IsLogin = false;

        // Saved games must be enabled for the cloud save and load chains below to work; incoming
        // invitations go to InvitationDelegate, which only logs them.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .EnableSavedGames()
                .WithInvitationDelegate(InvitationDelegate)
                .Build();

        // InitializeInstance applies the configuration before Activate makes PlayGamesPlatform the
        // Social.Active implementation that the Social calls in this class go through.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    public void LoginGPGS(System.Action<bool> action)
    {                
        // Authentication completes asynchronously; the caller's action always receives the raw
        // result, and a failure leaves IsLogin as it was.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                IsLogin = true;
            }

            action(success);
        });
    }

    public void LogoutGPGS()
    {
        // Uses the platform's own authentication state rather than IsLogin; the cast relies on
        // Activate having installed PlayGamesPlatform as Social.Active.
        if (Social.localUser.authenticated)
        {
            ((PlayGamesPlatform)Social.Active).SignOut();
            IsLogin = false;
        }
    }

    #region Achievement

    /// <summary>
    /// Unlocks achievements cumulatively: a count of n unlocks achievements 1 through n, capped at
    /// five. For example 3 unlocks 1, 2 and 3, while 7 unlocks all five. Results are discarded
    /// through empty callbacks, so a failed unlock is silent.
    /// </summary>
    public void IncrementAchievement(int revivalCount)
    {
        if (!IsLogin)
        {
            return;
        }

        // Any count above 5 takes this branch and unlocks the same five achievements as case 5.
        if (revivalCount > 5) //부활 5회 이상용
        {
            PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_1_, (bool cb) => { });
            PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_2_, (bool cb) => { });
            PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_3_, (bool cb) => { });
            PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_4_, (bool cb) => { });
            PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_5_, (bool cb) => { });
        }
        else
        {
            // Counts of 0 or below match no case and unlock nothing.
            switch (revivalCount)
            {
                case 1:
                    PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_1_, (bool cb) => { });
                    break;
                case 2:
                    PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_1_, (bool cb) => { });
                    PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_2_, (bool cb) => { });
                    break;
                case 3:
                    PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_1_, (bool cb) => { });
                    PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_2_, (bool cb) => { });
                    PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_3_, (bool cb) => { });
               break;
                case 4:
                    PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_1_, (bool cb) => { });
                    PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_2_, (bool cb) => { });
                    PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_3_, (bool cb) => { });
                    PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_4_, (bool cb) => { });
                    break;
                case 5:
                    PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_1_, (bool cb) => { });
                    PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_2_, (bool cb) => { });
                    PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_3_, (bool cb) => { });
                    PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_4_, (bool cb) => { });
                    PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_5_, (bool cb) => { });
                    break;
            }
        }
    }

    #endregion


    #region Leader Board

    /// <summary>
    /// Selects the leaderboard id from the enum and reports the score; the result callback is
    /// empty, so a rejected report goes unnoticed.
    /// </summary>
    public void ReportScore(LeaderBoardType type, int value)
    {
        if (!IsLogin)
        {
            return;
        }

        string leaderboardid = string.Empty;
        switch (type)
        {
            case LeaderBoardType.leaderboard_total_medals:
                leaderboardid = GPGSIds.leaderboard_total_medals;
                break;
            case LeaderBoardType.leaderboard_highest_stages:
                leaderboardid = GPGSIds.leaderboard_highest_stages;
                break;
        }

        Social.ReportScore(value, leaderboardid, (bool result) => { });
    }
    #endregion

    #region UI

    /// <summary>
    /// When signed out, signs in first and opens the achievements screen only on success, otherwise
    /// showing the localized cannot-connect popup.
    /// </summary>
    public void ShowAchievementsUI()
    {
        if (!IsLogin)
        {
            LoginGPGS((bool success) =>
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
                else
                {
                    UIMgr.Instance.SystemCommentPopup.SetActive(true, DBMgr.Instance.GetText((int)LANGKEY.CANNOT_CONNECT_GP));
                }
            });
            // Returning here keeps the screen from opening before the asynchronous sign-in
            // finishes.
            return;
        }
        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// Same flow as ShowAchievementsUI, but for the leaderboard screen.
    /// </summary>
    public void ShowLeaderboardUI()
    {
        if (!IsLogin)
        {
            LoginGPGS((bool success) =>
            {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
                    UIMgr.Instance.SystemCommentPopup.SetActive(true, DBMgr.Instance.GetText((int)LANGKEY.CANNOT_CONNECT_GP));
                }
            });
            return;
        }
        Social.ShowLeaderboardUI();
    }
    #endregion
    #region Saved Game


    /// <summary>
    /// A quiet save path with no spinner and no sign-in prompt; it returns when signed out. It
    /// opens "SaveFile" and continues in OnSavedGameStepOne, then OnSavedGameStepTwo.
    /// </summary>
    public void NotSmallLoadingSaveToCloud()
    {
        if (!IsLogin)
        {
            return;
        }

        string currentSaveName = "SaveFile";
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.OpenWithAutomaticConflictResolution(
           currentSaveName,
           DataSource.ReadCacheOrNetwork,
           ConflictResolutionStrategy.UseLongestPlaytime,
           OnSavedGameStepOne);
    }


    /// <summary>
    /// A failed open ends the chain here with no message to the player.
    /// </summary>
    private void OnSavedGameStepOne(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // handle reading or writing of saved game.
            byte[] savedata = PlayerMgr.Instance.AllSaveBytes(true);
            // Reads the slot's bytes from PlayerMgr only after the open succeeds, so the data
            // committed is the state at that moment.
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();

            // The played time written is the clock time since year 1, so it grows with every save.
            // UseLongestPlaytime compares this value when versions conflict, and the newest wins.
            builder = builder
                .WithUpdatedPlayedTime(new System.TimeSpan(System.DateTime.Now.Ticks))
                .WithUpdatedDescription("Saved game at " + System.DateTime.Now);

            SavedGameMetadataUpdate updatedMetadata = builder.Build();
            // The commit result goes to OnSavedGameStepTwo.
            savedGameClient.CommitUpdate(game, updatedMetadata, savedata, OnSavedGameStepTwo);
        }
    }
    /// <summary>
    /// Only success shows a popup; a failed commit on this path produces no feedback.
    /// </summary>
    private void OnSavedGameStepTwo(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            UIMgr.Instance.SystemCommentPopup.SetActive(true, DBMgr.Instance.GetText((int)LANGKEY.COMPLETE_SAVE));
        }
    }
    /// <summary>
    /// The spinner shown here is hidden only by OnSavedGameWritten, which a failed open also ends in.
    /// </summary>
    public void SaveToCloud()
    {
        // Both branches show the spinner before opening the slot for writing; when sign-in fails
        // no spinner was shown, so there is nothing to hide.
        if (!IsLogin)
        {
            LoginGPGS((bool success) =>
            {
                if (success)
                {
                    UIMgr.Instance.SmallLoading.SetActive(true);
                    OpenSavedGame("SaveFile", true);
                }
                else
                {
                    UIMgr.Instance.SystemCommentPopup.SetActive(true, DBMgr.Instance.GetText((int)LANGKEY.CANNOT_CONNECT_GP));
                }
            });
        }
        else
        {
            UIMgr.Instance.SmallLoading.SetActive(true);
            OpenSavedGame("SaveFile", true);
        }
    }


    /// <summary>
    /// bSave only picks which callback receives the opened metadata. Saves and loads use the same
    /// data source and conflict strategy, so both resolve conflicting versions the same way.
    /// </summary>
    private void OpenSavedGame(string filename, bool bSave)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        if (bSave)
            savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpenedToSave);
        else
            savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpenedToRead);
    }

    /// <summary>
    /// On a failed open nothing is written; it ends as a failed write does.
    /// </summary>
    private void OnSavedGameOpenedToSave(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            byte[] savedata = PlayerMgr.Instance.AllSaveBytes(true);
            // Passes the current clock ticks as the played time, the same value OnSavedGameStepOne
            // writes, so UseLongestPlaytime keeps treating the newest save as the winner.
            SaveGame(game, savedata, new System.TimeSpan(System.DateTime.Now.Ticks));            
        }
        else
        {
            OnSavedGameWritten(status, game);
        }
    }


    /// <summary>
    /// Commits savedData with totalPlaytime as the played time and a description holding the local
    /// time of the commit; the outcome goes to OnSavedGameWritten.
    /// </summary>
    private void SaveGame(ISavedGameMetadata game, byte[] savedData, System.TimeSpan totalPlaytime)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
        builder = builder
            .WithUpdatedPlayedTime(totalPlaytime)
            .WithUpdatedDescription("Saved game at " + System.DateTime.Now);
        SavedGameMetadataUpdate updatedMetadata = builder.Build();
        savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
    }

    /// <summary>
    /// Every SaveToCloud attempt ends here, and both branches hide the spinner that SaveToCloud
    /// showed.
    /// </summary>
    private void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            UIMgr.Instance.SystemCommentPopup.SetActive(true, DBMgr.Instance.GetText((int)LANGKEY.COMPLETE_SAVE));
            UIMgr.Instance.SmallLoading.SetActive(false);
        }
        else
        {
            UIMgr.Instance.SystemCommentPopup.SetActive(true, DBMgr.Instance.GetText((int)LANGKEY.ERROR_SAVE));
            UIMgr.Instance.SmallLoading.SetActive(false);
        }
    }

    /// <summary>
    /// The spinner shown here is hidden only by OnSavedGameDataRead, which a failed open also ends in.
    /// </summary>
    public void LoadFromCloud()
    {
        // Mirrors SaveToCloud, with bSave false so the opened slot is read instead of written.
        if (!IsLogin)
        {
            LoginGPGS((bool success) =>
            {
                if (success)
                {
                    UIMgr.Instance.SmallLoading.SetActive(true);
                    OpenSavedGame("SaveFile", false);
                }
                else
                {
                    UIMgr.Instance.SystemCommentPopup.SetActive(true, DBMgr.Instance.GetText((int)LANGKEY.CANNOT_CONNECT_GP));
                }
            });
        }
        else
        {
            UIMgr.Instance.SmallLoading.SetActive(true);
            OpenSavedGame("SaveFile", false);
        }
    }
    /// <summary>
    /// On a failed open no read is made; it ends as a failed read does.
    /// </summary>
    private void OnSavedGameOpenedToRead(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        // A successful open leads to a binary read; the metadata is needed to pick which version
        // is read.
        if (status == SavedGameRequestStatus.Success)
        {
            LoadGameData(game);
        }
        else
        {
            // Passing null data is harmless here because the failure branch of OnSavedGameDataRead
            // never reads it.
            OnSavedGameDataRead(status, null);
        }
    }

    private void LoadGameData(ISavedGameMetadata game)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // The bytes and status arrive asynchronously in OnSavedGameDataRead.
        savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
    }


    /// <summary>
    /// On success PlayerMgr.AllLoad replaces player data first, and everything after it is rebuilt
    /// from the loaded state: quests reset, the open tab's list, sprites, the stage, the currency
    /// labels and the finger guide. Moving UI refreshes above AllLoad would show the old values. A
    /// failure only shows the load-error popup and hides the spinner.
    /// </summary>
    private void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            UIMgr.Instance.SystemCommentPopup.SetActive(true, DBMgr.Instance.GetText((int)LANGKEY.COMPLETE_LOAD));
            UIMgr.Instance.SmallLoading.SetActive(false);
            
            SingleTon<PlayerMgr>.Instance.AllLoad(data);
            UIMgr.Instance.Quest.Reset();

            // Only the tab that matches the current ContentsState has its list rebuilt here.
            if (UIMgr.Instance.ContentsState == ContentsState.Soldier)
                UIMgr.Instance.Soldier.SetActive(UIMgr.Instance.Soldier.GetSoldierScrollType);
            else if (UIMgr.Instance.ContentsState == ContentsState.Item)
                UIMgr.Instance.Item.ScrollSetting();
            else if (UIMgr.Instance.ContentsState == ContentsState.Dungeon)
                UIMgr.Instance.Dungeon.ScrollSetting();

            UIMgr.Instance.CompareNewSprite();
            UnitySingleTon<StageMgr>.Instance.NextStage();
            UnitySingleTon<StageMgr>.Instance.StageStart();
            // Labels are read after AllLoad so they show the loaded gold, honor and carat values.
            UIMgr.Instance.GoldLabel.text = Util.ParseString(PlayerMgr.Instance.Gold);
            UIMgr.Instance.HonorLabel.text = PlayerMgr.Instance.Honor.ToString();
            UIMgr.Instance.CaratLabel.text = PlayerMgr.Instance.Carat.ToString();

            // Ends the helper's finger guide only when one is showing.
            if (UIMgr.Instance.Helper.IsFinger)
                UIMgr.Instance.Helper.EndFinger();
        }
        else
        {
            UIMgr.Instance.SystemCommentPopup.SetActive(true, DBMgr.Instance.GetText((int)LANGKEY.ERROR_LOAD));
            UIMgr.Instance.SmallLoading.SetActive(false);            
        }
    }

    #endregion

    #region Multiplayer

    /// <summary>
    /// Requests an automatched room with exactly one opponent and variant 0; every room event is
    /// delivered to vsListener. It returns when not signed in.
    /// </summary>
    public void CreateQuickGame()
    {
        if (!IsLogin)
        {
            return;
        }

        uint minOpponents = 1;
        uint maxOpponents = 1;
        uint gameVariant = 0;
        if (vsListener == null)
            vsListener = new VersusListener();
 
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(
            minOpponents, maxOpponents, gameVariant, vsListener);
        // Logged as soon as the request is issued, not when a room is ready.
        Log.Debug("Versus Listener: Callback - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " called");
    }

    /// <summary>
    /// Checks the platform's authentication state rather than IsLogin before leaving the current
    /// room.
    /// </summary>
    public void LeaveRoom()
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }

        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
    }

    /// <summary>
    /// Registered in InitializeGPGS; it only logs and neither accepts nor declines the invitation.
    /// </summary>
    public void InvitationDelegate(Invitation invitation, bool shouldAutoAccept)
    {
        Log.Debug("Versus Listener: Callback - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " called");
    }

    #endregion

    /// <summary>
    /// Returns the literal string "Null" when not authenticated; OnRoomConnected compares this
    /// value with participant display names to skip the local player.
    /// </summary>
    public string GetNameGPGS()
    {
        if (Social.localUser.authenticated)
        {
            return Social.localUser.userName;
        }

        return "Null";
    }

    /// <summary>
    /// Receives the real-time room callbacks for quick matches. Its public fields record the latest
    /// setup progress, connection state and raw message, and roster or data updates are passed to
    /// UIMgr.MultyPlay.
    /// </summary>
    public class VersusListener : RealTimeMultiplayerListener
    {
        public bool m_roomLoaded = false;
        public bool m_peerConnected = false;
        public string m_message = string.Empty;
        public float m_roomProgress = 0.0f;
        public bool m_messageReceived = false;

        /// <summary>
        /// Builds a packet with a 4-byte packetID of 1 in the machine's byte order, followed by the
        /// UTF-8 bytes of PlayerMgr's "MultyUser" JSON. A 10-byte JSON gives a 14-byte packet. The
        /// first argument to SendMessage is true, so the packet is sent reliably to that one
        /// participant.
        /// </summary>
        public void SendSoldierInfo(string participantId)
        {
            int iSize = sizeof(int);
            int packetID = 1;
            string strJson = SingleTon<PlayerMgr>.Instance.ContentStr("MultyUser");
            byte[] bytedata = Encoding.UTF8.GetBytes(strJson);
            byte[] placeholder = new byte[iSize + bytedata.Length];
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(packetID), 0, placeholder, 0, iSize);
            System.Buffer.BlockCopy(bytedata, 0, placeholder, iSize, bytedata.Length);
            Log.Debug("SendMessageToAll OK : " + SingleTon<GPGSMgr>.Instance.GetNameGPGS());
            PlayGamesPlatform.Instance.RealTime.SendMessage(true, participantId, placeholder);
        }

        // 무조건 퀵 게임으로 생성되어진다 : CreateQuickGame



        /// <summary>
        /// 방 생성시 참가자간 연결이 이루어지기 직전에 해당 처리가 간헐적이지만, 초단위로 지속되는지 체크함.
        /// </summary>
        public void OnRoomSetupProgress(float percent)
        {
            // Stores the percentage as reported, so it reflects only the most recent progress
            // update.
            m_roomProgress = percent;

            Log.Debug("Versus Listener: Callback - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " called");
            Log.Debug("  Room Progress update: " + percent + "%");
        }

        /// <summary>
        /// 방 생성 시 자동으로 방이 연결될 수 있도록 처리한다.
        /// 방에 자동으로 연결
        /// </summary>
        public void OnRoomConnected(bool success)
        {
            // Records whether the room connected; on failure no participants are processed.
            m_roomLoaded = success;
            Log.Debug("Versus Listener: Callback - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " called");
            Log.Debug("success : " + success);
            string myName = SingleTon<GPGSMgr>.Instance.GetNameGPGS();
            Log.Debug("My Name : " + myName);
            if (success)
            {
                // For each connected participant whose display name differs from the local
                // player's, notifies the multiplayer UI and sends our soldier data, so each
                // opponent receives one packet when the room connects.
                List<Participant> list = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
                foreach (var Participant in list)
                {
                    Log.Debug("DisplayName : " + Participant.DisplayName);
                    Log.Debug("ParticipantId : " + Participant.ParticipantId);
                    Log.Debug("ParticipantId : " + Participant.Status);
                    Log.Debug("IsConnectedToRoom : " + Participant.IsConnectedToRoom);
                    Log.Debug("IsAutomatch : " + Participant.IsAutomatch);
                    if (myName == Participant.DisplayName)
                    {
                        Log.Debug("continue;;;; MyName == DisplayName : " + myName);
                        continue;
                    }
                  
                    UIMgr.Instance.MultyPlay.UpdateAction(MultiplayerListenerType.RoomConnected, Participant);
                    SendSoldierInfo(Participant.ParticipantId);
                }
            }
        }

        public void OnLeftRoom()
        {
            // Clearing this flag is the only change made on leaving; the other fields keep their
            // values.
            m_roomLoaded = false;
            Log.Debug("Versus Listener: Callback - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " called");
        }
        /// <summary>
        /// Only logs the departing participant's details; no UI or state is updated.
        /// </summary>
        public void OnParticipantLeft(Participant participant)
        {
            Log.Debug("Versus Listener: Callback - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " called");
            Log.Debug("DisplayName : " + participant.DisplayName);
            Log.Debug("ParticipantId : " + participant.ParticipantId);
            Log.Debug("ParticipantId : " + participant.Status);
            Log.Debug("IsConnectedToRoom : " + participant.IsConnectedToRoom);
            Log.Debug("IsAutomatch : " + participant.IsAutomatch);
        }
        public void OnPeersConnected(string[] participantIds)
        {
            // Set true whenever any peers connect, whatever their number.
            m_peerConnected = true;
            Log.Debug("Versus Listener: Callback - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " called");
            foreach (var ids in participantIds)
            {
                Log.Debug("participantIds : " + ids);
            }
        }
        public void OnPeersDisconnected(string[] participantIds)
        {
            // Set false on any disconnect, even if other peers are still connected.
            m_peerConnected = false;
            Log.Debug("Versus Listener: Callback - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " called");
            foreach (var ids in participantIds)
            {
                Log.Debug("participantIds : " + ids);
            }
        }

        /// <summary>
        /// Reads the packet layout written by SendSoldierInfo: a 4-byte id, then UTF-8 JSON. Before
        /// that parse, the raw bytes are also copied into m_message as UTF-16 chars, so m_message
        /// is set even for packets too short to parse.
        /// </summary>
        public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
        {
            // Convertor String
            char[] chars = new char[data.Length / sizeof(char)];
            System.Buffer.BlockCopy(data, 0, chars, 0, chars.Length * sizeof(char));
            m_message = new string(chars);

            Log.Debug("Versus Listener: Callback - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " called");
            int iSize = sizeof(int);
            // Packets shorter than the 4-byte id are logged and dropped.
            if (data.Length < iSize)
            {
                Log.Debug("패킷 길이 부족 : " + data.Length);
                return;
            }
            int packetID = 0;
            byte[] intdata = new byte[iSize];
            // For a 14-byte packet, intdata takes bytes 0 to 3 and strdata takes the remaining 10
            // bytes of JSON.
            byte[] strdata = new byte[data.Length - iSize];
            System.Buffer.BlockCopy(data, 0, intdata, 0, iSize);
            System.Buffer.BlockCopy(data, iSize, strdata, 0, data.Length - iSize);
            
            packetID = System.BitConverter.ToInt32(intdata, 0);
            string strJson = Encoding.UTF8.GetString(strdata, 0, strdata.Length); 

           // The JSON is parsed for every packet, but only id 1 is forwarded to the multiplayer
           // UI; other ids are ignored.
           List < PlayerMgr.MatchUserData > matchUserData = SingleTon<PlayerMgr>.Instance.MultyPlayParseData(strJson);

            Log.Debug("전송한 유저 id : " + senderId);
            Log.Debug("패킷 id : " + packetID);
            if (packetID == 1)
                UIMgr.Instance.MultyPlay.UpdateAction(MultiplayerListenerType.RealTimeMessageReceived, matchUserData);
        }        
    }
}
