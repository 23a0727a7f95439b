using CielaSpike;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using Newtonsoft.Json;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Collections;
using System.Text;
/// <summary>
/// Detects automatic saving moments and executes the flux to serialization and online upload.
/// Mind that there are 3 types of serialization: 
/// --CompressAndEncrypt, which counts as the final serialization. It gets saved locally and gets uploaded if requested
/// --Compress, which is a middle-state serialization   
/// --None, which is a non-encrypted save. Mainly used for debug purpuses.
/// Every time that we force a serialization, we refresh all our data sources and use the most recent data to serialize
/// </summary>
public class SaveGameManager : MonoBehaviour
{
    #region SINGLETON

    private static SaveGameManager instance;

    public static SaveGameManager Instance
    {
        get { return instance; }
    }

    public static void DestroySingleton() { instance = null; }

    #endregion SINGLETON

    #region ONLINE STORAGE

    /// <summary>Set at login when the backend moved this device to another account.</summary>
    public static bool userSwitched;

    /// <summary>What the last ProceedToOnlineSave read: the user info (isValid false when none), the game data and the task data.</summary>
    public UserInfo LoadedUserInfo { get; private set; }
    public GameData LoadedGameData { get; private set; }
    public string LoadedOnlineData { get; private set; }

    private const string ONLINE_SAVE_EVENT = "ONLINE_SAVE";

    /// <summary>
    /// Runs a command of the backend's save storage (COMMAND LOAD, LOAD_WITH_KEY...) with the
    /// given attributes, and keeps the user info, game data and task data it returns.
    /// </summary>
    public IEnumerator ProceedToOnlineSave(GameSparks.Core.GSRequestData _requestData)
    {
        LoadedUserInfo = new UserInfo { isValid = false };
        LoadedGameData = null;
        LoadedOnlineData = null;

        bool finished = false;
        new LogEventRequest().SetEventKey(ONLINE_SAVE_EVENT).SetEventAttribute("DATA", _requestData).Send((response) =>
        {
            if (!response.HasErrors && response.ScriptData != null)
            {
                string userInfo = response.ScriptData.GetString(UserInfo.NAME);
                if (!string.IsNullOrEmpty(userInfo))
                    LoadedUserInfo = GFFSerializator<UserInfo>.Deserialize(userInfo);
                string gameData = response.ScriptData.GetString(GameData.NAME);
                if (!string.IsNullOrEmpty(gameData))
                    LoadedGameData = GFFSerializator<GameData>.Deserialize(gameData);
                LoadedOnlineData = response.ScriptData.GetString("DATA");
            }
            finished = true;
        });

        while (!finished)
            yield return null;
    }

    #endregion ONLINE STORAGE

    #region EVENTS

    public event SaveGameHandler UploadCompleteHandler;
    public delegate void SaveGameHandler(bool success);

    #endregion EVENTS

    #region DEBUG VISUALIZER

    private bool isSavePending = false;
    public bool IsSaving => isSaving;

    #endregion DEBUG VISUALIZER

    #region STATE

    /// <summary>The save format this manager writes and reads.</summary>
    public static SaveGameManagerVersion SavedVersion
    {
        get { return SaveGameManagerVersion.V3; }
    }

    private bool isActive;
    private bool canSave = true;
    private bool trashTmpMessages;
    private ConversionMode conversionMode;
    private int onlineSaveThreshold;

    #endregion STATE

    #region UPLOAD AND TIMER MANAGEMENT

    private bool isUploading = false;
    public bool IsUploading => isUploading;

    private int lastModifiedStamp = 0;

    //This var registers the local DateTime of the last time we uploaded (it is not updated when downloading)
    private DateTime lastTimeUploaded = new DateTime(0);

    private static int IS_UPLOADING_TIMEOUT = 10;
    private static int IS_SAVING_TIMEOUT = 10;
    private static int SINGLEDEVICE_ONLINE_THRESHOLD = 600;
    private static int MULTIDEVICE_ONLINE_THRESHOLD = 5;
    private static int SOFT_FORCE_ONLINE_THRESHOLD = 3;
    private static int TIME_TO_RETRY_AFTER_UPLOAD_ERROR = 10;

    private bool cancelSaveGameRequest = false;
    private bool pendingSoftSaveGame = false;

    /// <summary>
    /// Seconds left until the next upload to the cloud
    /// </summary>
    public double SecondsLeftToUpload
    {
        // Positive while the next upload is still due, zero or negative once it is. Example: last
        // upload at 12:00:00 with a 600 s threshold, server time 12:08:00, gives 120 s left.
        get => (lastTimeUploaded.AddSeconds(onlineSaveThreshold) - TimeManager.Instance.GetServerTime()).TotalSeconds;
        // Setting the value moves lastTimeUploaded back so the getter returns exactly the assigned
        // seconds. Example: threshold 5, value 3 puts lastTimeUploaded 2 s before now, and 2 + 5 -
        // now = 3 s left.
        private set => lastTimeUploaded = TimeManager.Instance.GetServerTime().AddSeconds(-onlineSaveThreshold + value);
    }

    private static bool isSaving = false;
    private static float isSavingSecurityTimer = 0f;

    private float isUploadingSecurityTimer = 0f;
    private float softSaveGameTimeCounter = 0f;

    private string saveOnlineReason;

    private IEnumerator EnumeratorWrapper(System.Action _asyncAction)
    {
        _asyncAction();
        yield return null;
    }

    private void LaunchAsyncAction(System.Action _asyncAction)
    {
        this.StartCoroutineAsync(EnumeratorWrapper(_asyncAction));
    }

    #endregion UPLOAD AND TIMER MANAGEMENT

    #region OPTIONS

    private static readonly Dictionary<ConversionMode, SaveFileOptions> saveOptionsDictionary = new Dictionary<ConversionMode, SaveFileOptions>()
    {
        {ConversionMode.CompressedAndEncrypted,
            new SaveFileOptions() {
                                wantCompress = true,
                                wantEncrypt = true,
                                wantLocalSave = true,
                                allowUpload = true,
                                customPrefix = null } },
        {ConversionMode.Compressed,
            new SaveFileOptions() {
                                wantCompress = true,
                                wantEncrypt = false,
                                wantLocalSave = true,
                                allowUpload = false,
                                customPrefix = null  } },
        {ConversionMode.None,
            new SaveFileOptions() {
                                wantCompress = false,
                                wantEncrypt = false,
                                wantLocalSave = true,
                                allowUpload = false,
                                customPrefix = null } }
    };

    #endregion OPTIONS

    #region SNAPSHOT BACKUP (OLD AND TEMPORAL, NEW SYSTEM IN PLACE IN GFFONLINEMANAGER)

    private static string NEXT_SNAPSHOT_KEY = "GameDataSnapshotNextDate";
    private static DateTime nextSnapshot;
    private static string TIME_FORMAT = "u";

    #endregion SNAPSHOT BACKUP (OLD AND TEMPORAL, NEW SYSTEM IN PLACE IN GFFONLINEMANAGER)

    #region MAIN FLUX

    void Awake()
    {
        if (instance == null) instance = this;

        var now = PlayerPrefs.GetString(NEXT_SNAPSHOT_KEY, null);

        if (!string.IsNullOrEmpty(now))
        {
            // A stored date that cannot be parsed is replaced with one 6 hours from now.
            if (!DateTime.TryParseExact(now, TIME_FORMAT, new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.AdjustToUniversal, out nextSnapshot))
                SetNextSnapshot();
        }
        else
            SetNextSnapshot(false);
    }

    void Update()
    {
        if (trashTmpMessages)
        {
            OnlineMessagesController.DestroyTmpJSONCache();
            trashTmpMessages = false;
        }

        if (!isActive)
            return;

        bool wantSave = false;
        if (pendingSoftSaveGame)
        {
            softSaveGameTimeCounter -= Time.deltaTime;
            if (softSaveGameTimeCounter <= 0)
                wantSave = true;
        }
        else
            wantSave = isSavePending;

        if (wantSave)
            if (!isSaving)
                SaveGame();

        if (isSaving)
            isSavingSecurityTimer += Time.deltaTime;

        // After IS_SAVING_TIMEOUT seconds of a save still running, the save state is cleared even
        // if the async action never finished.
        if (isSavingSecurityTimer >= IS_SAVING_TIMEOUT)
            PostSaveOps();

        if (IsUploading)
            isUploadingSecurityTimer += Time.deltaTime;

        // The same recovery applies to uploads: the upload is treated as failed after
        // IS_UPLOADING_TIMEOUT seconds.
        if (isUploadingSecurityTimer >= IS_UPLOADING_TIMEOUT)
            PostSaveOnlineOps(false);
    }

    private void OnApplicationPause(bool _paused)
    {
        if (_paused)
        {
            // A pause during a save marks it cancelled. DoSaveOnline then skips the upload and
            // PostSaveOps skips cache clearing.
            if (isSaving)
                cancelSaveGameRequest = true;
        }
    }

    public void Initialize(ConversionMode _conversionMode)
    {
        conversionMode = _conversionMode;
    }

    #region SAVING ENTRY POINTS

    #region SAVE INTERLOCKED STRATEGIES

    /// <summary>
    /// Saving interlocked strategy. Deletes nested or twin calls to the saving methods. Will try to postpone the save game whenever there is an overlapping saving which is in progress already.
    /// Should be the only entry point option used in the source code
    /// </summary>
    public void SaveGame()
    {
        if (isActive)
            if (CanSave())
            {
                isSavePending = false;
                // While a save is running, the request becomes a pending flag. Update runs it once
                // the current save finishes.
                if (isSaving)
                {
                    RefreshCachedData();
                    isSavePending = true;
                    return;
                }

                PerformSave();
                return;
            }

        RefreshCachedData();
    }

    /// <summary>
    /// Attempts to save game with upload, but does so by first waiting some time. If new re-callings to this function overlap, the upload will be carried out only once after the whole chain stops due to user inactivity
    /// </summary>
    /// <param name="_reason">A string for categorization purpuses</param>
    public void SaveGameSoftWithUpload(string _reason)
    {
        if (isActive)
            if (CanSave())
            {
                saveOnlineReason = _reason;
                // A negative random stamp forces IsStampModified to report a change on the next
                // save, as long as CalculateStamp returns a non-negative sum.
                lastModifiedStamp = UnityEngine.Random.Range(-99999, -1);
                // Brings the next upload to within SOFT_FORCE_ONLINE_THRESHOLD seconds of now, so
                // the timer gate in PerformSave opens when the delayed save runs.
                SecondsLeftToUpload = SOFT_FORCE_ONLINE_THRESHOLD;
                //we need to accumulate the requests, we will call this function repeatedly each round from the client so it is okey now to activate a timer that can go beyond the threshold
                softSaveGameTimeCounter = SOFT_FORCE_ONLINE_THRESHOLD;
                pendingSoftSaveGame = true;
            }
    }

    /// <summary>
    /// Saves all game data and user data.
    /// </summary>
    /// <param name="_reason">A string to identify the origin of the save for debug purpuses</param>
    /// <param name="playerID">An optional argument to direct the upload process to a concrete player (useful for mailbox system)</param>
    public void SaveGameAndUpload(string _reason, string playerID = null)
    {
        if (isActive)
            if (CanSave())
            {
                // Zero seconds left means the upload is already due. It stays due even if the save
                // is only queued as pending below, because the later save will see the timer gate
                // open.
                SecondsLeftToUpload = 0d;
                if (isSaving)
                {
                    RefreshCachedData();
                    isSavePending = true;
                    return;
                }
                saveOnlineReason = _reason;
                // The shared entry is cloned so that per-call changes never alter the static
                // defaults in saveOptionsDictionary.
                var options = (SaveFileOptions)saveOptionsDictionary[conversionMode].Clone();
                PerformSave(options, true, playerID);
            }
    }

    /// <summary>
    /// Saves all game data and user data with fully local storage strategy (no upload).
    /// Mainly used for debug purpuses.
    /// </summary>
    public void ForceLocalSave()
    {
        var options = (SaveFileOptions)saveOptionsDictionary[conversionMode].Clone();
        // This changes only the clone. The CompressedAndEncrypted defaults still allow upload for
        // every other caller.
        options.allowUpload = false;
        if (isSaving)
        {
            RefreshCachedData();
            return;
        }
        PerformSave(options);
    }
    #endregion SAVE INTERLOCKED STRATEGIES

    /// <summary>
    /// Lets the SaveGameManager class know if it can accept save requests or not
    /// Mainly used to filter out the saving calls from the cheat module
    /// </summary>
    public bool IsActive()
    {
        return isActive;
    }
    public void Activate()
    {
        isActive = true;
    }
    public void Deactivate()
    {
        isActive = false;
    }

    #endregion SAVING ENTRY POINTS

    public void ToggleSaving(bool _toggle)
    {
        if (_toggle == canSave)
            return;
        // Turning saving off also drops a queued save, so it does not run when saving is turned
        // back on.
        if (_toggle == false)
            isSavePending = false;
        canSave = _toggle;
    }

    public bool CanSave()
    {
        return canSave;
    }

    /// <summary>
    /// Full local save of game data and user data.
    /// </summary>
    /// <param name="backupPrefix">Add a prefix to the files for a special backup.</param>
    public void SaveMaintenanceBackup(string backupPrefix)
    {
        var options = (SaveFileOptions)saveOptionsDictionary[conversionMode].Clone();
        options.customPrefix = backupPrefix;
        GameFSM.userSaveGame.user.OnSave();
        SaveFile(GameFSM.gameData, options);
        SaveFile(GameFSM.userSaveGame, options);
    }

    public byte[] SaveFile<T>(T _object, ConversionMode? _conversionMode = null, bool saveLocally = true, string _customName = null) where T : new()
    {
        var resultingConversionMode = _conversionMode == null ? conversionMode : _conversionMode.Value;
        var options = (SaveFileOptions)saveOptionsDictionary[resultingConversionMode].Clone();
        options.wantLocalSave = saveLocally;
        options.customPrefix = _customName;
        return SaveFile(_object, options);
    }

    public void RefreshSaveThreshold()
    {
        onlineSaveThreshold = GameFSM.Instance.MultiDeviceMode ? MULTIDEVICE_ONLINE_THRESHOLD : SINGLEDEVICE_ONLINE_THRESHOLD;
    }

    #region INTERNAL SAVE CALLS AND ENTRY POINTS

    #region SAVE

    /// <summary>
    /// The internal core process called from the save entry points SaveGame(), SaveGameAndUpload(), SaveGameSoftWithUpload() and ForceLocalSave(). They all have internal versions of this same method in order to avoid excessive reparameters and over-description.
    /// </summary>
    private void PerformSave(SaveFileOptions _options = null, bool _inmediateUploadIfAllowed = false, string playerID = null)
    {
        var options = _options != null ? _options : (SaveFileOptions)saveOptionsDictionary[conversionMode].Clone();

        // An immediate request skips the timer, maintenance and stamp checks. It still needs
        // allowUpload, so only CompressedAndEncrypted mode can ever upload.
        bool uploadSaveGame = options.allowUpload
            && (_inmediateUploadIfAllowed || (!GFFOnlineManager.PerformingMaintenance && SecondsLeftToUpload <= 0 && IsStampModified()));

        if (uploadSaveGame)
        {
            // The previous online write time is kept so DoSaveOnline can restore it if the upload
            // fails.
            fallbackDate = GameFSM.userSaveGame.GetUserInfo().lastTimeWriteOnlineUtc;
            GameFSM.userSaveGame.GetUserInfo().SetLastTimeWriteOnlineUtc(TimeManager.Instance.GetServerTime());
        }

        // isSaving is set before the async work starts. Save requests that arrive in the meantime
        // are turned into isSavePending or a cache refresh instead of a second write.
        isSaving = true;

        RefreshCachedData();
        isSavingSecurityTimer = 0f;
        // Game data is serialized on the calling frame, before the async action starts. Only
        // compression, encryption, disk writes and the upload run inside the action.
        byte[] gameDataBytes = PrepareGameData(GameFSM.gameData, _options);

        //works over an intermediate serialization step and a delayed write on disk, this method is the most powerful due to time recovery instead of frame update loss avoidance
        //internal async save method
        System.Action _asyncAction = () =>
        {
            // The encrypted bytes returned here replace the plain JSON bytes. These are the bytes
            // DoSaveOnline uploads.
            gameDataBytes = SaveFile<GameData>(gameDataBytes, options);
            PerformSaveUserData(options);
            if (EventTracker.Instance != null && EventTracker.Instance.AnalyticsData != null) SaveFile(EventTracker.Instance.AnalyticsData, options);

            if (uploadSaveGame)
                DoSaveOnline(gameDataBytes, playerID);
            else
                PostSaveOps();
        };

        LaunchAsyncAction(_asyncAction);
    }

    //at this point, it is assummed that the cached data is the most recent of the in-game data
    private byte[] PrepareGameData(GameData _gameData, SaveFileOptions _options)
    {
        // A manager that is not initialized leaves the values already held in _gameData unchanged,
        // so an early save never replaces them with empty data.
        if (GFFResourcesManager.Instance.Initialized)
        {
            Dictionary<string, int> resourcesDictionary = GFFResourcesManager.Instance.GetAllResources(true);
            Dictionary<string, ScrambledInt> scrambledResourcesDictionary = GFFResourcesManager.Instance.GetScrambledData();
            if (resourcesDictionary != null)
                _gameData.SetResources(resourcesDictionary);
            if (scrambledResourcesDictionary != null)
                _gameData.scrambledData = scrambledResourcesDictionary;
        }

        if (OrbManager.Instance.Initialized)
        {
            var orbsDictionary = OrbManager.Instance.GetAllOrbs();
            var scrambledOrbsDictionary = OrbManager.Instance.GetAllOrbsScrambled();
            if (orbsDictionary != null)
                _gameData.SetOrbs(orbsDictionary);
            if (scrambledOrbsDictionary != null)
                _gameData.scrambledOrbs = scrambledOrbsDictionary;
        }

        return Serialize(_gameData);
    }

    //serialization of user data is synchronized in time with the game data
    private void PerformSaveUserData(SaveFileOptions _options)
    {
        // The local write time is stamped before OnSave, so the serialized user data already
        // carries it.
        GameFSM.userSaveGame.user.SetLastTimeWriteLocalUtc(TimeManager.Instance.GetServerTime());
        GameFSM.userSaveGame.user.OnSave();
        SaveFile(GameFSM.userSaveGame, _options);
    }

    private void RefreshCachedData()
    {
        // Player power is copied from game data into user info before every save, so both files
        // hold the same value.
        var playerPower = GameFSM.gameData.GetBestFightersPower(false);
        GameFSM.userSaveGame.GetUserInfo().OverridePlayerPowerOLD(playerPower);
        GameFSM.userSaveGame.GetUserInfo().OverridePlayerPower(playerPower);
        GameFSM.userSaveGame.user.RefreshDeviceName();
    }
    #endregion SAVE

    #region HARDCORE SERIALIZATION METHODS

    private byte[] SaveFile<T>(T _object, SaveFileOptions _options) where T : new()
    {
        return SaveFile<T>(Serialize(_object), _options);
    }

    /// <summary>
    /// Compression must come before encryption. The stored file is always LZ4 output run through
    /// DataEncryptor when both flags are set.
    /// </summary>
    private byte[] SaveFile<T>(byte[] _bytes, SaveFileOptions _options) where T : new()
    {
        if (_options.wantCompress)
            _bytes = Compress(_bytes);

        if (_options.wantEncrypt)
            _bytes = Encrypt(_bytes);

        if (_options.wantLocalSave)
            SaveLocal<T>(_bytes, _options.customPrefix);

        return _bytes;
    }

    /// <summary>
    /// Writes byte array onto a file with some custom meta data in its name.
    /// </summary>
    private void SaveLocal<T>(byte[] _input, string _customPrefix) where T : new()
    {
        // The file name is the prefix followed by the full type name, for example "backup" +
        // "GameData". A null prefix gives just the type name.
        var customName = string.Concat(_customPrefix == null ? string.Empty : _customPrefix, typeof(T).ToString());
        // The mode passed here is always CompressedAndEncrypted, even when the bytes were only
        // compressed or left as plain JSON.
        LocalSaveGame<T>.Save(customName, _input, ConversionMode.CompressedAndEncrypted);
    }
    private byte[] Serialize<T>(T _object) where T : new()
    {
        return Encoding.UTF8.GetBytes(GFFSerializator<T>.Serialize(_object));
    }
    private byte[] Compress(byte[] _input)
    {
        return DataCompressor.LZ4Compress(_input);
    }
    private byte[] Encrypt(byte[] _input)
    {
        return DataEncryptor.Compressed2Encrypted(_input);
    }

    #endregion HARDCORE SERIALIZATION METHODS

    #region UPLOAD STRATEGY

    private DateTime fallbackDate = new DateTime(0);

    private void DoSaveOnline(byte[] _saveGameBytes, string playerID = null)
    {
        // Uploads are refused while the bootstrap runs. The failure path schedules a retry in
        // TIME_TO_RETRY_AFTER_UPLOAD_ERROR seconds.
        if (GameFSM.Instance.InitBoostrapRunning)
        {
            PostSaveOnlineOps(false);
            return;
        }

        if (GFFOnlineManager.Instance.IsReady() && _saveGameBytes != null)
        {
            // A save that was cancelled by the app pausing is reported as a failed upload. This
            // keeps the retry timer and the stamp unchanged.
            if (cancelSaveGameRequest)
                PostSaveOnlineOps(false);
            else
            {
                isUploading = true;

                // An empty reason is recorded as "Timer" in the per-reason counters of
                // saveGameStats.
                if (string.IsNullOrEmpty(saveOnlineReason))
                    saveOnlineReason = "Timer";
                if (GameFSM.gameData.saveGameStats.ContainsKey(saveOnlineReason) == false)
                    GameFSM.gameData.saveGameStats.Add(saveOnlineReason, 0);
                GameFSM.gameData.saveGameStats[saveOnlineReason]++;

                GFFOnlineManager.Instance.UploadSaveGame(typeof(GameData).ToString(), _saveGameBytes, (_message) =>
                {
                    if (!_message.HasErrors)
                    {
                        // The kept upload is the user's cloud save, the one the boot loads.
                        GameFSM.userSaveGame.GetUserInfo().RebornCloudGameSaveFileId[_message.UploadId] = _message.UploadId;
                        GameFSM.userSaveGame.GetUserInfo().lastUploadId = _message.UploadId;
                        PostSaveOnlineOps(true);
                        SendSnapshot();
                    }
                    else
                    {
                        PostSaveOnlineOps(false);
                        // The online write time is rolled back to the value from before the
                        // attempt, and a new save is requested so the rolled-back value reaches
                        // disk.
                        GameFSM.userSaveGame.GetUserInfo().SetLastTimeWriteOnlineUtc(fallbackDate);
                        SaveGame();
                    }
                }, playerID, true);
            }
        }
        else
            PostSaveOnlineOps(false);
    }

    #endregion UPLOAD STRATEGY

    #region POSTLUDE

    private void PostSaveOps()
    {
        // The temporary JSON cache is cleared only after a save that was neither cancelled nor
        // ended by the security timeout. Clearing is deferred to Update on the main thread.
        if (!cancelSaveGameRequest)
            if (isSavingSecurityTimer < IS_SAVING_TIMEOUT)
                trashTmpMessages = true;

        isSaving = false;
        // MaxValue keeps the soft-save countdown from reaching zero until SaveGameSoftWithUpload
        // resets it.
        softSaveGameTimeCounter = float.MaxValue;
        cancelSaveGameRequest = false;
        isSavingSecurityTimer = 0f;
        pendingSoftSaveGame = false;
        saveOnlineReason = null;
    }

    private void PostSaveOnlineOps(bool _success)
    {
        // PostSaveOps runs first, so every upload result also ends the save state.
        PostSaveOps();
        isUploading = false;
        isUploadingSecurityTimer = 0f;

        if (_success)
        {
            lastTimeUploaded = TimeManager.Instance.GetServerTime();
            // After a successful upload, the stamp records the current totals. The next
            // timer-driven upload happens only if those totals change.
            lastModifiedStamp = CalculateStamp();
        }
        else
            SecondsLeftToUpload = TIME_TO_RETRY_AFTER_UPLOAD_ERROR;

        if (UploadCompleteHandler != null)
            UploadCompleteHandler.Invoke(_success);
    }

    #endregion POSTLUDE

    #endregion INTERNAL SAVE CALLS AND ENTRY POINTS

    #region DOWNLOAD

    #region MULTITYPE

    public void Download<T>(string uploadId, string filename, System.Action<T, bool> _OnLoadCompleted) where T : new()
    {
        if (string.IsNullOrEmpty(uploadId))
        { _OnLoadCompleted?.Invoke(default(T), false); return; }
        GFFOnlineManager.Instance.DownloadSaveGameByUploadId(uploadId, (response, fileBytes) =>
        {
            // On an error response _OnLoadCompleted receives a failure, as in
            // DownloadByUploadId.
            if (response.HasErrors)
            { _OnLoadCompleted?.Invoke(default(T), false); return; }
            T result = default(T);
            bool hasErrors = false;
            DownloadResponseHandler<T>(ref result, response, fileBytes, out hasErrors);
            // The callback receives success as the inverse of the deserialization error flag, so a
            // null fileBytes counts as success with a default result.
            _OnLoadCompleted?.Invoke(result, !hasErrors);
        });
    }

    #endregion MULTITYPE

    public void DownloadByUploadId<T>(string _uploadId, System.Action<T, bool> _OnLoadCompleted) where T : new()
    {
        if (string.IsNullOrEmpty(_uploadId))
        { _OnLoadCompleted?.Invoke(default(T), false); return; }

        GFFOnlineManager.Instance.DownloadSaveGameByUploadId(_uploadId, (response, fileBytes) =>
        {
            if (response.HasErrors)
            { _OnLoadCompleted?.Invoke(default(T), false); return; }

            T result = default(T);
            bool hasErrors = false;
            DownloadResponseHandler<T>(ref result, response, fileBytes, out hasErrors);

            _OnLoadCompleted?.Invoke(result, !hasErrors);
        });
    }

    private void DownloadResponseHandler<T>(ref T saveGame, GetUploadedResponse response, byte[] fileBytes, out bool _HasErrors) where T : new()
    {
        saveGame = default(T);
        _HasErrors = false;
        if (response != null && !response.HasErrors && fileBytes != null)
            saveGame = GFFSerializator<T>.TryToDeserialize(fileBytes, out _HasErrors, ConversionMode.None);
    }
    #endregion DOWNLOAD

    #region SNAPSHOT BACKUP

    private void SendSnapshot(bool sendNow = false)
    {
        // The snapshot time is stored as a UTC instant and compared with UtcNow, so changing the
        // device time zone does not shift it.
        if (sendNow || (DateTime.UtcNow > nextSnapshot))
        {
            string snapshotStr = null;
            try
            {
                GameFSM.gameData.FillExtraData(GameFSM.userSaveGame.GetUserInfo());
                snapshotStr = GameFSM.gameData.Serialize(null);
            }
            catch (Exception) { }
            if (!string.IsNullOrEmpty(snapshotStr))
                GFFOnlineManager.Instance.SaveSnapshot(snapshotStr, (success) => { if (success) SetNextSnapshot(true); });
        }
    }

    private void SetNextSnapshot(bool addDelta = true)
    {
        // With addDelta false, the next snapshot is due at once. This is the case on first launch,
        // when no date is stored.
        nextSnapshot = DateTime.UtcNow;
        if (addDelta)
            nextSnapshot = nextSnapshot.AddHours(6);

        // The "u" format gives a sortable UTC string that Awake parses back with the same format
        // and AdjustToUniversal.
        PlayerPrefs.SetString(NEXT_SNAPSHOT_KEY, nextSnapshot.ToString(TIME_FORMAT));
        PlayerPrefs.Save();
    }
    #endregion SNAPSHOT BACKUP

    #region MEDIAN

        /// <summary>
        /// The stamp is a plain sum of resource values, XP, fame and division, so different changes
        /// can add up to the same total. It returns 0 when the resources manager is missing or has
        /// no data.
        /// </summary>
        private static int CalculateStamp()
        {
            int result = 0;

            if (GFFResourcesManager.Instance == null)
                return 0;

            Dictionary<string, int> gameResources = GFFResourcesManager.Instance.GetAllResources(false);

            if (gameResources == null)
                return result;

            foreach (KeyValuePair<string, int> keyValuePair in gameResources)
                result += keyValuePair.Value;

            result += GameFSM.userSaveGame.GetUserInfo().GetXp();
            result += GameFSM.userSaveGame.GetUserInfo().GetFame();
            result += GameFSM.userSaveGame.GetUserInfo().GetDivision();

            return result;
        }

        public bool IsStampModified()
        {
            return this.lastModifiedStamp != CalculateStamp();
        }


        #endregion MEDIAN

    #endregion MAIN FLUX
    }
