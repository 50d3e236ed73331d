/*
 * Keeps one analytics object alive across the game and passes screen, event and exception logs to
 * a GoogleAnalyticsV4 component. Instance finds a tracker in the scene or creates one. Awake keeps
 * the first tracker and removes any later duplicate component. Setup then attaches the GA
 * component and marks the object to survive scene loads.
 */
using UnityEngine;

namespace Analytics {
    public class GATracker : MonoBehaviour {
        public const string UICategory = "UI";

        public const string Balance = "Balance";

        public const string InGameStoreCategory = "In-Game Store";

        public const string ItemsUsedCategory = "ItemsUsed";

        private static GATracker _instance;

        /// <summary>
        /// When Instance creates the object, AddComponent runs Awake at once, so Setup has already
        /// run by the time the new component is stored and returned.
        /// </summary>
        public static GATracker Instance {
            get {
                if (_instance == null) {
                    _instance = FindObjectOfType(typeof (GATracker)) as GATracker;

                    if (_instance == null) {
                        _instance = new GameObject("[GATracker]").AddComponent<GATracker>();
                    }
                }
                return _instance;
            }
        }


        public GoogleAnalyticsV4 GA { get; private set; }

        private void Awake() {
            if (_instance == null) {
                _instance = this;
            }
            else if (_instance != this) {
                Destroy(this);
                return;
            }

            Setup();
        }

        private void OnApplicationQuit() {
            if (GA != null) {
                GA.StopSession();
            }
        }

        /// <summary>
        /// A GA component already under this object is reused; only a copy made from the GAv4
        /// resource gets StartSession here.
        /// </summary>
        private void Setup() {
            if (GA == null) {
                GA = gameObject.GetComponentInChildren<GoogleAnalyticsV4>();
            }

            if (GA == null) {
                GameObject ga = (GameObject) Instantiate(Resources.Load("GAv4"));
                ga.transform.parent = transform;
                GA = ga.GetComponent<GoogleAnalyticsV4>();
                GA.StartSession();
            }

            DontDestroyOnLoad(gameObject);
        }

        public void LogScreen(string title) {
            GA.LogScreen(title);
        }

        public void LogException(string description, bool isFatal) {
            GA.LogException(description, isFatal);
        }

        public static void StopSession() {
            if (Instance.GA != null) {
                Instance.GA.StopSession();
            }
        }

        public void LogEvent(string category, string action, string label, long value) {
            GA.LogEvent(category, action, label, value);
        }
    }
}
