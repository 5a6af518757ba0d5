/*
 * A scene that drives the event logger by hand. Start sets the web client's timeout and clears old
 * cache entries, then registers client info and initialises the logger. Every OnGUI frame then
 * draws a left column of buttons for sessions, events, queueing and sending, and a right column
 * that scrolls through the current session as JSON. The GUI matrix scales a fixed 320-unit-wide
 * layout to the real screen.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using Seltalio.Common;
using Seltalio.Common.Backend;
using Seltalio.Common.Diagnostics;
using Seltalio.Common.HTTP;
using Seltalio.Common.Utility;
using UnityEngine;
using Console = Seltalio.Common.Diagnostics.Console;

namespace Examples.Logging {
    public class LoggingTest : MonoBehaviour {
        private string loggingServiceBaseUrl = "http://logger-test.example/";
        private string appIdentifier = "unity_common";

        private Console _console;

        [NotNull] private readonly EventLogger _eventLogger = EventLogger.instance;

        public float buttonHeightOfScreen = 0.07f;
        public float buttonWidthOfScreen = 0.4f;
        /// <summary>
        /// Buttons and the scroll view are sized in these nominal units; the GUI matrix in OnGUI
        /// maps them to real pixels.
        /// </summary>
        public float nominalScreenWidth = 320; //This will be used for mobiles, simulates an iphone

        public Vector2 scrollPos = Vector2.zero;
        /// <summary>
        /// Passed as the send-async argument of every LogEvent call below; the "Send on event"
        /// toggle sets it.
        /// </summary>
        public bool sendOnEvent;

        public void Start() {
            WebClient.timeout = 10f;
            // The age limit is 4 weeks in seconds: 4 × 7 × 24 × 60 × 60 = 2,419,200.
            WebClient.ClearCache(
                WebClient.ClearCacheFlags.Expired | WebClient.ClearCacheFlags.Old,
                4 * 7 * 24 * 60 * 60f
            );

            SeltalioWebClient.InitWithClientInfo(
                appIdentifier,
                "1.0",
                "ios",
                "My Device",
                "ios",
                "1.0",
                "en",
                "US",
                1.0f
            );

            Uri baseUrl = new Uri(loggingServiceBaseUrl);
            string deviceId = SystemInfo.deviceUniqueIdentifier;
            // The pattern test is true only for a non-null path, so the logger gets a null data
            // folder when no persistent path exists.
            string queuePath = Application.persistentDataPath is string
                ? Path.Combine(Application.persistentDataPath, "eventlog")
                : null;

            _eventLogger.Init(
                baseUri: baseUrl,
                dataFolder: queuePath,
                deviceId: deviceId,
                maximumSessionPauseInSeconds: 300,
                maximumDataAgeInSeconds: 28 * 24 * 3600,
                logIndexName: null
            );

            _eventLogger.SendOnPause(true, 3f, 2f);
            Debug.Log("Start, has focus:" + ApplicationState.hasFocus);
            // Stays null when the scene has no Console, and then OnGUI hides the Console button.
            _console = FindObjectOfType(typeof(Console)) as Console;
        }

        public void OnGUI() {
            int newScreenWidth = Screen.width;
            // Uniform scale from real pixels to nominal units; for example, a 640-pixel-wide
            // screen gives 640 / 320 = 2.
            float newScaleX = (float)newScreenWidth / nominalScreenWidth;
            GUI.matrix = Matrix4x4.Scale(new Vector3(newScaleX, newScaleX, 1));

            // Keeps the real aspect ratio; for example, 640×1136 gives 320 × 1136 / 640 = 568
            // nominal units of height.
            float nominalScreenHeight = nominalScreenWidth * ((float)Screen.height / (float)Screen.width);

            float width = nominalScreenWidth * buttonWidthOfScreen;
            float height = nominalScreenHeight * buttonHeightOfScreen;
            // With the default width of 0.4, the button column is 128 units wide, so the scroll
            // view gets 320 − 128 − 4 = 188.
            float scrollWidth = nominalScreenWidth - width - 4;

            // Each Begin call here needs its matching End call at the bottom of the method, or
            // IMGUI layout fails for the frame.
            GUILayout.BeginHorizontal();
            GUILayout.BeginVertical();

            if(GUILayout.Button("Exit", GUILayout.Height(height), GUILayout.Width(width))) {
                Application.Quit();
            }

            if(_console && GUILayout.Button("Console", GUILayout.Width(width), GUILayout.Height(height))) {
                _console.show = true;
            }

            GUILayout.Label("Session Is Started:  " + _eventLogger.isSessionStarted);

            if(GUILayout.Button("Start Session", GUILayout.Height(height), GUILayout.Width(width))) {
                _eventLogger.StartOrResumeSession();
            }

            if(GUILayout.Button("Stop Session", GUILayout.Height(height), GUILayout.Width(width))) {
                _eventLogger.StopSession("Aborted");
            }

            sendOnEvent = GUILayout.Toggle(sendOnEvent, "Send on event");
            if(GUILayout.Button("Do Stuff", GUILayout.Height(height), GUILayout.Width(width))) {
                _eventLogger.LogEvent("Stuff Done", sendAsync: sendOnEvent);
            }
            if(GUILayout.Button("Error", GUILayout.Height(height), GUILayout.Width(width))) {
                try {
                    throw new Exception("Some error");
                } catch(Exception e) {
                    // The exception text is wrapped as the event's parameter object.
                    _eventLogger.LogEvent("Oops", new p<string>(e.ToString()), sendOnEvent);
                }
            }
            if(GUILayout.Button("Do Complicated Stuff", GUILayout.Height(height), GUILayout.Width(width))) {
                _eventLogger.LogEvent(
                    "Complicated Stuff Done",
                    new ComplicatedStuffEventParameters { color = 0xff5544, size = 42 },
                    sendOnEvent
                );
            }
            if(GUILayout.Button("Do Weird Stuff", GUILayout.Height(height), GUILayout.Width(width))) {
                _eventLogger.LogEvent("Weird", new q<string>("\"Very | Thing yes!\""), sendOnEvent);
            }

            if(GUILayout.Button("QueueCurrentEvents", GUILayout.Height(height), GUILayout.Width(width))) {
                _eventLogger.QueueCurrentEvents();
            }

            if(GUILayout.Button("Send", GUILayout.Height(height), GUILayout.Width(width))) {
                _eventLogger.SendAsync(() => { Debug.Log("SendAsync complete"); });
            }

            GUILayout.EndVertical();

            GUILayout.BeginVertical();

            scrollPos = GUILayout.BeginScrollView(
                scrollPos,
                GUILayout.Width(scrollWidth),
                GUILayout.Height(nominalScreenHeight)
            );

            // Fetched again on every GUI pass, so the view follows session changes as they happen.
            string sessionJSON = _eventLogger.GetSessionJSON();
            GUILayout.Label(sessionJSON);

            GUILayout.EndScrollView();
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
        }

        // ReSharper disable UnusedMember.Local, ClassNeverInstantiated.Local, UnassignedField.Local
        [Serializable]
        [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
        private class ComplicatedStuffEventParameters {
            public int color;

            public int size;
        }
        // ReSharper restore UnusedMember.Local, ClassNeverInstantiated.Local, UnassignedField.Local
    }
}
