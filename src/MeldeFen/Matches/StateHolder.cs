/*
 * Holds game state across scenes: the selected mode, the current puzzle index, the saved progress
 * record and a shared pool. Setup loads progress and then starts ads. SaveCurrentLevel raises the
 * saved level for the active mode and writes the file. PlayerLevel and TotalPuzzlesNumber pick
 * per-mode values from the same Mode. Update sends the Escape key to the scene's EscHandler, and
 * logged exceptions go to analytics.
 */
using System;
using Assets.Scripts.Ads;
using Assets.Scripts.Domain;
using MeldeFen.Matches.View;
using MeldeFen.Matches.Utils;
using MeldeFen.TK2DEasyBinding.MonoView;
using UnityEngine;
using Analytics;
using Assets.MeldeFen.Common.Utils;
using I2.Loc;
using GoogleMobileAds.Api;

namespace MeldeFen.Matches {
    public class StateHolder : AbstractLazySingleton<StateHolder> {
        /// <summary>
        /// Puzzle counts per mode. LevelsView divides them by its page size, giving 8 pages of
        /// shapes and 22 of numbers.
        /// </summary>
        public const int ShapesNumber = 160;

        public const int NumbersNumber = 440;

        //SHAPES
        private const string CURRENT_LEVEL_SHAPES = "CURRENT_LEVEL";

        //NUMBERS
        private const string CURRENT_LEVEL_NUMBERS = "CURRENT_LEVEL_NUMBERS";

        private const string IS_NO_ADS_VERSION = "IS_NO_ADS_VERSION";
        private const string PersistentPath = "save.json";

        public Prime31Pool Pool = new Prime31Pool();

        public SaveJson Save;

        private BoardView.ModeSelectorType _mode;

        /// <summary>
        /// Zero-based index of the puzzle being played, set by LevelItem and advanced by
        /// BoardView.LoadNext.
        /// </summary>
        public int CurrentPuzzle { get; set; }

        public BoardView.ModeSelectorType Mode {
            get { return _mode; }
            set { _mode = value; }
        }

        /// <summary>
        /// Highest saved puzzle index for the current mode; any other mode value throws.
        /// </summary>
        public int PlayerLevel {
            get {
                switch (Mode) {
                    case BoardView.ModeSelectorType.Shapes:
                        return Save.ShapesLevel;
                    case BoardView.ModeSelectorType.Numbers:
                        return Save.NumbersLevel;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public int TotalPuzzlesNumber {
            get {
                switch (Mode) {
                    case BoardView.ModeSelectorType.Shapes:
                        return ShapesNumber;
                    case BoardView.ModeSelectorType.Numbers:
                        return NumbersNumber;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        
        protected override void Setup() {
            DontDestroyOnLoad(gameObject);
            // On Android, shared preferences are read first, and save.json then replaces them when
            // it parses. Values from the preferences remain only if the file is absent or
            // unreadable.
            if (Application.platform == RuntimePlatform.Android) {
                LoadAndroidNativeSave();
            }
            LoadSave();
            // Caps rendering at 25 frames per second, and -1 keeps the screen from sleeping.
            Application.targetFrameRate = 25;
            Screen.sleepTimeout = -1;
            InitializeAdMob();
           
            if (Application.isEditor) {
                LocalizationManager.CurrentLanguage = "Russian";
            }

            // Every message Unity logs reaches HandleException, which keeps only exceptions.
            Application.logMessageReceived += HandleException;
        }

        private static void HandleException(string condition, string stackTrace, LogType type) {
            if (type != LogType.Exception) return;
            // Sent as non-fatal, with the log type, message and stack trace joined by underscores.
            GATracker.Instance.LogException(string.Format("{0}_{1}_{2}", type, condition, stackTrace), false);
        }

        private void LoadSave() {
            // A null result covers a missing file, a read error and a parse failure alike, and in
            // each case leaves Save unchanged.
            SaveJson json = FileUtils.LoadPersistentObject<SaveJson>(PersistentPath);
            if (json != null) {
                Save = json;
            }
            // Save is still null only off Android, where no preferences are read, with no file. A
            // fresh file is written at once in that case.
            if (Save == null) {
                Save = new SaveJson();

                SaveGame();
            }
        }

        public void SaveGame() {
            FileUtils.SavePersistentObject(Save, PersistentPath);
        }

        private void LoadAndroidNativeSave() {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Reads the private preferences file named matches; missing keys fall back to level 0
            // and ads enabled.
            AndroidJavaObject preferences = currentActivity.Call<AndroidJavaObject>("getSharedPreferences", "matches", 0);
            Save = new SaveJson {
                ShapesLevel = preferences.Call<int>("getInt", CURRENT_LEVEL_SHAPES, 0),
                NumbersLevel = preferences.Call<int>("getInt", CURRENT_LEVEL_NUMBERS, 0),
                IsNoAds = preferences.Call<bool>("getBoolean", IS_NO_ADS_VERSION, false)
            };



            print("LOADED PREFS: " + Save);
        }

        public void SaveCurrentLevel() {
            switch (Mode) {
                    case BoardView.ModeSelectorType.Shapes:
                    // Stores the current index as the player level unless the saved one is higher.
                    Save.ShapesLevel = Math.Max(Save.ShapesLevel, CurrentPuzzle);
                    break;
                    case BoardView.ModeSelectorType.Numbers:
                    // Same rule for number mode: for example, a saved level of 10 stays 10 when
                    // puzzle 3 is replayed.
                    Save.NumbersLevel = Math.Max(Save.NumbersLevel, CurrentPuzzle);
                    break;
                    default:throw new ArgumentOutOfRangeException();
            }
            // The file is rewritten on every call, even when the saved level did not change.
            SaveGame();
        }
        
        void Update() {
            if (Input.GetKeyDown(KeyCode.Escape)) {
               // Expects the loaded scenes to hold an EscHandler, whose subclass decides what
               // Escape does there.
               FindObjectOfType<EscHandler>().OnEsc();

            }
        }

        /// <summary>
        /// Must run after the save is loaded because it reads IsNoAds. A rewarded video is
        /// requested in every case; the banner and interstitial only while ads are enabled.
        /// </summary>
        public void InitializeAdMob () {
            string appId = "YOUR_ADMOB_APP_ID";
            MobileAds.Initialize(appId);
            InitRewardedAds();
            if (!Save.IsNoAds) {
                SimpleSingleton<AdMob>.Instance.RequestBanner();
                SimpleSingleton<AdMob>.Instance.RequestInterstitial();
            }
        }

        private static void InitRewardedAds() {
            SimpleSingleton<AdMob>.Instance.RequestRewardBasedVideo();
        }
    }
}
