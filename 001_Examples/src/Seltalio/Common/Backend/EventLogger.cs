/*
 * Buffers analytics events for one session at a time in memory, saves them as JSON files in a data
 * folder and posts those files to a logging endpoint. Init must run first: it sets the endpoint
 * and folder, hooks the application quit, pause and resume notifications, prunes old files and
 * starts a background send. LogEvent appends to the current session. QueueCurrentEvents snapshots
 * pending events into a file named by timestamp. Send (time-bounded, never yields) and SendAsync
 * (coroutine) walk the files oldest first and delete each one the server accepts. The isSending
 * flag is shared by both send paths and by response handling, while pause, resume and quit drive
 * session boundaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using JetBrains.Annotations;
using Seltalio.Common.HTTP;
using Seltalio.Common.JsonUtil;
using Seltalio.Common.Utility;
using Newtonsoft.Json;
using UnityEngine;

namespace Seltalio.Common.Backend
{
    public class EventLogger : IEventLogger
    {
        /// <summary>
        /// Shared instance; the public constructor also allows separate instances, each needing its
        /// own Init and keeping its own session.
        /// </summary>
        [NotNull] public static readonly EventLogger instance = new EventLogger();

        private const string API_POST_EVENTS_ROUTE = "api/v3/log";
        private const string EVENT_SESSION_STARTED = "SessionStarted";
        private const string EVENT_SESSION_STOPPED = "SessionStopped";
        private const string STOP_REASON_PAUSED    = "ApplicationPaused";
        private const string STOP_REASON_QUIT      = "ApplicationQuit";
        private const string STOP_REASON_ABORTED   = "Aborted";
        private const string LOGFILE_PREFIX        = "log";

        /// <summary>
        /// 28 days is 2,419,200 seconds, compared with the age derived from each file name in
        /// DeleteExpiredUnsentFiles.
        /// </summary>
        public const int DEFAULT_MAX_AGE = 28 * 24 * 60 * 60; // 28 days
        /// <summary>
        /// 300 seconds; a pause shorter than this lets StartOrResumeSession continue the same
        /// session.
        /// </summary>
        public const int DEFAULT_MAX_SESSION_PAUSE = 60 * 5;  // 5 minutes

        /// <summary>
        /// Null outside a session; while it is null LogEvent drops events and QueueCurrentEvents
        /// writes nothing.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Last issued event id, reset to 0 for each new session and incremented before use, so the
        /// SessionStarted event gets id 1.
        /// </summary>
        private int     _eventId;
        /// <summary>
        /// Bytes and bare file name of the latest file written by QueueCurrentEvents, letting
        /// LoadFileToSend return that file without reading the disk.
        /// </summary>
        private byte[]  _lastSavedData;
        private string  _lastSavedFilename;

        private bool   _initialized                 = false;
        private Uri    _loggingServiceUri;
        private string _dataFolder;
        private string _deviceId;
        private int    _maximumSessionPauseInSeconds;
        private int    _maximumDataAgeInSeconds;
        private string _logIndexName                 = null;

        private bool      _sendOnPause               = false;
        private float     _sendOnPauseMaximumSendTime;
        private float     _sendOnPauseRequestTimeWindow;

        /// <summary>
        /// Set by OnApplicationPause and cleared by StartOrResumeSession once it has decided
        /// between resuming and starting a new session.
        /// </summary>
        private DateTimeOffset? _applicationPausedTimestamp = null;

        [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
        private class Session
        {
            public string sessionId;
            public string deviceId;
            public string splunkIndex;
            /// <summary>
            /// Holds only events not yet written to a file; QueueCurrentEvents clears it after each
            /// save.
            /// </summary>
            public List<Event> events = new List<Event>();
        }

        [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
        private class Event
        {
            public int eventId;
            public string name;
            /// <summary>
            /// Any object Json.NET can serialize, such as the anonymous objects with a reason
            /// passed by the stop paths.
            /// </summary>
            public object stats;
            public DateTimeOffset timeStamp;
        }

        public EventLogger() { }

        /// <summary>
        /// Keeps send passes from overlapping; Send and SendAsyncCoroutine set it for their loop,
        /// and ProcessResponse clears it early to end a pass after a failure that keeps the file.
        /// </summary>
        public bool isSending { get; private set; }

        /// <summary>
        /// Only ever set to true, by ProcessResponse; afterwards both send methods return before
        /// queueing or posting, though StopSession and the pause and quit handlers still write
        /// files.
        /// </summary>
        public bool sendDisabled { get; private set; }

        public bool isSessionStarted { get { return _session != null; } }

        // baseUri: The base Uri for the logging service. If an event is tracked, it will be sent to baseUri + API_POST_EVENTS_ROUTE
        // dataFolder: Folder where unsent events are saved and possibly resent later.
        // maximumSessionPauseInSeconds: If app is paused for more than this many seconds, the current session is stopped and a new one started when app is resumed.
        // maximumDataAgeInSeconds: When sending, unsent events older than this will be deleted.
        public void Init(Uri baseUri, string dataFolder, string deviceId, int maximumSessionPauseInSeconds = DEFAULT_MAX_SESSION_PAUSE,
                         int maximumDataAgeInSeconds = DEFAULT_MAX_AGE, string logIndexName = null)
        {
            // The null check runs before the already-initialized check, so a null base throws even
            // on a repeated call.
            if (baseUri == null)
            {
                throw new ArgumentNullException("baseUri", "Parameter cannot be null");
            }

            // A second call changes nothing, which also keeps the application-state handlers from
            // being subscribed twice.
            if (_initialized)
            {
                LogError("Init: Already initialized. Ignored");
                return;
            }

            _initialized = true;

            // Standard relative Uri resolution: a base path /svc/ yields /svc/api/v3/log, but /svc
            // without the trailing slash yields /api/v3/log.
            _loggingServiceUri = new Uri(baseUri, API_POST_EVENTS_ROUTE);
            _deviceId          = deviceId;
            _dataFolder        = dataFolder;
            _maximumSessionPauseInSeconds = maximumSessionPauseInSeconds;
            _maximumDataAgeInSeconds = maximumDataAgeInSeconds;
            _logIndexName = logIndexName;

            if (string.IsNullOrEmpty(dataFolder))
            {
                LogWarning("Init: No dataFolder, events cannot be sent and are dropped when queued.");
            }

            ApplicationState.quit   += OnApplicationQuit;
            ApplicationState.paused += OnApplicationPause;
            ApplicationState.resumed += OnApplicationResume;

            // Prunes old files before the first send is scheduled, so expired data from earlier
            // runs is not posted.
            DeleteExpiredUnsentFiles();

            // Send any events saved to files that were not sent in the previous session(s)
            SendAsync();
        }

        /// <summary>
        /// Starts a session if none exists; otherwise decides whether a recorded pause was short
        /// enough to continue the current one. With the 300-second default, resuming after 120 s
        /// keeps the session id and event counter, while after 400 s a new session with a fresh
        /// GUID replaces it and logs SessionStarted. Calling it while a session runs and no pause
        /// is recorded does nothing.
        /// </summary>
        public void StartOrResumeSession()
        {
            if (!_initialized)
            {
                throw new InvalidOperationException("EventLogger not initialized");
            }

            // A null folder is skipped here, and QueueCurrentEvents then drops events instead of
            // saving them.
            if (_dataFolder != null && !Directory.Exists(_dataFolder))
            {
                Directory.CreateDirectory(_dataFolder);
            }

            bool newSession = true;

            if (_session != null)
            {
                if (_applicationPausedTimestamp.HasValue)
                {
                    if ((DateTimeOffset.UtcNow - _applicationPausedTimestamp.Value).TotalSeconds < _maximumSessionPauseInSeconds)
                    {
                        newSession = false;
                    }

                    // Cleared whichever way the decision goes, so a later call without a new pause
                    // continues the session.
                    _applicationPausedTimestamp = null;
                }
                else
                {
                    newSession = false;
                }
            }

            if (newSession)
            {
                // Any events still in the old session's list are discarded with it;
                // OnApplicationPause queued those pending at pause time.
                _session = new Session();

                // Format D gives the hyphenated 36-character GUID form.
                _session.sessionId = Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture);
                _session.deviceId = _deviceId;
                _session.splunkIndex = _logIndexName;

                _eventId = 0;

                LogEvent(EVENT_SESSION_STARTED);
            }

            // else is resumed session which is currently paused and will now be unpaused
        }

        /// <summary>
        /// Queues before clearing _session because QueueCurrentEvents writes nothing once it is
        /// null; the following send then picks up that final file. The reason defaults to Aborted.
        /// </summary>
        public void StopSession(string reason = STOP_REASON_ABORTED)
        {
            if (_session == null)
            {
                LogError("StopSession: Session not started.");
                return;
            }

            LogEvent(EVENT_SESSION_STOPPED, new { reason });

            QueueCurrentEvents();

            _session = null;

            SendAsync();
        }

        /// <summary>
        /// Serializes the whole session including its pending events list; QueueCurrentEvents uses
        /// this as the file content.
        /// </summary>
        public string GetSessionJSON()
        {
            if (_session == null)
            {
                return null;
            }

            return JsonConvert.SerializeObject(_session, JsonSettings.defaultSettings);
        }

        /// <summary>
        /// Outside a session the call silently does nothing, though an empty name still throws.
        /// With sendAsync true each call starts a SendAsync coroutine, which waits at least a frame
        /// before queueing, so events logged in the same frame can share one file.
        /// </summary>
        public void LogEvent(string name, object stats = null, bool sendAsync = true)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Argument cannot be null or empty.", "name");
            }

            if (_session == null)
            {
                // Ignore events logged outside a session
                return;
            }

            _eventId++;

            Event evt = new Event
            {
                eventId = _eventId,
                timeStamp = DateTimeOffset.UtcNow,
                name = name,
                stats = stats
            };

            _session.events.Add(evt);

            if (sendAsync)
            {
                SendAsync();
            }
        }

        /// <summary>
        /// Sends without yielding, bounded by maximumSendTime seconds (zero or less means no
        /// bound); requestTimeWindow is the time that must remain before another request is
        /// started.
        /// </summary>
        public void Send(float maximumSendTime, float requestTimeWindow)
        {
            if (!_initialized)
            {
                throw new InvalidOperationException("EventLogger not initialized");
            }

            if (sendDisabled)
            {
                return;
            }

            // Queues before the isSending check, so pending events reach disk even when another
            // send is already running.
            QueueCurrentEvents();

            if (isSending)
            {
                // Do not use LogError here, because it is often normal (i.e. not an error) for send to be called when already sending.
                // LogError calls are highlighted in Xcode and considered a bug by many developers.
                return;
            }

            isSending = true;

            DateTime sendStartTime = DateTime.UtcNow;

            foreach (string file in filesToSend)
            {
                byte[] data = LoadFileToSend(file);

                // Example with maximumSendTime 3 and requestTimeWindow 2: the first file starts
                // with 3 s left; if that request takes 1.5 s, only 1.5 s remains, below 2, so the
                // loop stops and the rest wait for a later send. The file is loaded before this
                // check, so breaking here leaves loaded data unsent.
                if (maximumSendTime > 0)
                {
                    // Abort if arguments make no sence (i.e. next request might go outside the alloted window)
                    double elapsedSendTime = (DateTime.UtcNow - sendStartTime).TotalSeconds;
                    double timeLeft = maximumSendTime - elapsedSendTime;
                    if (timeLeft < requestTimeWindow)
                    {
                        break;
                    }
                }

                if (data != null)
                {
                    IRequest request = SeltalioWebClient.CreatePost(_loggingServiceUri).WithContent(data, "application/json");

                    if (maximumSendTime > 0)
                    {
                        double timeLeft = maximumSendTime - (DateTime.UtcNow - sendStartTime).TotalSeconds;
                        // A timeout of zero is treated as unset and replaced, as is any timeout
                        // longer than the remaining budget, so the request timeout fits what is
                        // left.
                        if (request.timeout < float.Epsilon || request.timeout > timeLeft)
                        {
                            request.timeout = (float)timeLeft;
                        }
                    }

                    request.Send();

                    ProcessResponse(request, file);
                }

                // ProcessResponse clears isSending after a failure that keeps the file, ending the
                // pass with that file and all later ones left on disk.
                if (!isSending)
                {
                    break;
                }
            }

            isSending = false;
        }

        // Slightly different async: Waits until isSending is false (e.g. if Session.Send() or another Send() is already running)
        public Coroutine SendAsync(Action onComplete = null)
        {
            return CoroutineUtil.StartCoroutine(SendAsyncCoroutine(onComplete));
        }

        /// <summary>
        /// Being an iterator, the not-initialized exception surfaces when the coroutine first
        /// advances, not when SendAsync is called.
        /// </summary>
        private IEnumerator SendAsyncCoroutine(Action onComplete)
        {
            if (!_initialized)
            {
                throw new InvalidOperationException("EventLogger not initialized");
            }

            if (sendDisabled)
            {
                // onComplete is still invoked when sending is disabled.
                if (onComplete != null)
                {
                    onComplete();
                }
                yield break;
            }

            // Wait until not sending (e.g. if Send() or another SendAsync() is already running)
            do
            {
                // The do-while yields at least one frame even when nothing is sending, then keeps
                // yielding until isSending clears.
                yield return null;
            }
            while (isSending);

            // Queued only after the wait, so events logged while another send ran are included in
            // this pass.
            QueueCurrentEvents();

            isSending = true;

            foreach (string file in filesToSend)
            {
                byte[] data = LoadFileToSend(file);
                if (data != null)
                {
                    IRequest request = SeltalioWebClient.CreatePost(_loggingServiceUri).WithContent(data, "application/json");

                    // Unlike Send there is no time budget; each request runs to completion while
                    // the coroutine yields.
                    yield return request.SendAsync();
                    
                    ProcessResponse(request, file);
                }

                if (!isSending)
                {
                    break;
                }
            }

            isSending = false;

            if (onComplete != null)
            {
                onComplete();
            }
        }

        /// <summary>
        /// Only stores settings; the pause and quit handlers read them to decide whether to run a
        /// Send. The defaults give a 3-second budget and need 2 seconds left before each request.
        /// </summary>
        public void SendOnPause(bool enable, float maximumSendTime = 3, float requestTimeWindow = 2)
        {
            _sendOnPause = enable;
            _sendOnPauseMaximumSendTime = maximumSendTime;
            _sendOnPauseRequestTimeWindow = requestTimeWindow;
        }

        /// <summary>
        /// Logs the stop event (ignored when no session is active) and writes pending events to
        /// file, but leaves the session set. Without send-on-pause the file stays on disk for the
        /// next Init to send.
        /// </summary>
        private void OnApplicationQuit()
        {
            LogEvent(EVENT_SESSION_STOPPED, new { reason = STOP_REASON_QUIT });

            QueueCurrentEvents();

            if (_sendOnPause)
            {
                Send(_sendOnPauseMaximumSendTime, _sendOnPauseRequestTimeWindow);
            }
        }

        /// <summary>
        /// Prunes and schedules a send before touching the session. No session is started here if
        /// StopSession cleared it before the pause.
        /// </summary>
        private void OnApplicationResume()
        {
            DeleteExpiredUnsentFiles();
            SendAsync();

            if (_session != null)
            {
                StartOrResumeSession();
            }
        }

        /// <summary>
        /// The timestamp is recorded even without an active session; StartOrResumeSession reads it
        /// only when a session exists.
        /// </summary>
        private void OnApplicationPause()
        {
            _applicationPausedTimestamp = DateTimeOffset.UtcNow;

            LogEvent(EVENT_SESSION_STOPPED, new { reason = STOP_REASON_PAUSED });

            QueueCurrentEvents();

            if (_sendOnPause)
            {
                Send(_sendOnPauseMaximumSendTime, _sendOnPauseRequestTimeWindow);
            }
        }

        /// <summary>
        /// Writes the whole session, with only the events logged since the last save, to a new file
        /// and then clears them. Each file therefore holds one slice of a session, and several
        /// files can share a sessionId. Without a data folder the events are discarded.
        /// </summary>
        public void QueueCurrentEvents()
        {
            if (!_initialized)
            {
                throw new InvalidOperationException("EventLogger not initialized");
            }

            if (_session == null || _session.events.Count == 0)
            {
                return;
            }

            if (_dataFolder == null)
            {
                // Sending reads only saved files, so without a data folder the events are dropped.
                _session.events.Clear();
                return;
            }

            if (!Directory.Exists(_dataFolder))
            {
                Directory.CreateDirectory(_dataFolder);
            }

            DateTime now = DateTime.UtcNow;
            string json = GetSessionJSON();
            byte[] jsonBytes = Encoding.UTF8.GetBytes(json);
            // Prefix plus a sortable number for the current UTC time; filesToSend and
            // DeleteExpiredUnsentFiles parse this back and sort by it.
            string fileName = LOGFILE_PREFIX + TimeUtility.ToSortableNumber(now);
            string filePath = Path.Combine(_dataFolder, fileName);

            FileUtil.Save(filePath, jsonBytes);

            // Cached so the next load of this same file name skips the disk read.
            _lastSavedData = jsonBytes;
            _lastSavedFilename = fileName;

            _session.events.Clear();
        }

        /// <summary>
        /// Returns the cached bytes for the latest saved file, otherwise reads from disk; a file
        /// that fails to load is deleted and null is returned, which both send loops skip.
        /// </summary>
        private byte[] LoadFileToSend(string file)
        {
            try
            {
                if (Path.GetFileName(file) == _lastSavedFilename)
                {
                    return _lastSavedData;
                }

                byte[] data = FileUtil.Load(file);
                return data;
            }
            catch (Exception)
            {
                File.Delete(file);
            }

            return null;
        }

        /// <summary>
        /// Lazily enumerated: the folder is listed when a send loop starts iterating, after that
        /// loop's QueueCurrentEvents call, so the newest file is included.
        /// </summary>
        private IEnumerable<string> filesToSend
        {
            get {
                // File name is sortable date-time
                // Get it sorted by name to get them in send order.
                if (_dataFolder == null || !Directory.Exists(_dataFolder))
                {
                    LogWarning("filesToSend: No data folder");
                    yield break;
                }

                string[] files = Directory.GetFiles(_dataFolder, LOGFILE_PREFIX + "*");
                int logPrefixLength = LOGFILE_PREFIX.Length;
                // Lexical order of the sortable timestamps matches chronological order, so the
                // oldest file is sent first.
                Array.Sort(files);

                foreach (string file in files)
                {
                    string fileName = Path.GetFileName(file);
                    DateTime dummy;
                    // Files that match the prefix but whose remainder is not a valid sortable time
                    // are skipped, not deleted.
                    if (fileName != null && TimeUtility.TryParseSortableNumber(fileName.Substring(logPrefixLength), out dummy))
                    {
                        yield return file;
                    }
                }
            }
        }

        /// <summary>
        /// Success deletes the file. Without a Retry-After header, the listed statuses delete the
        /// file and disable sending, and any other status keeps the file and ends the pass. With a
        /// Retry-After header neither branch runs, so the file stays and the loop moves to the next
        /// file. No response at all keeps the file and ends the pass.
        /// </summary>
        private void ProcessResponse(IRequest request, string file)
        {
            bool deleteFile = false;

            if (request.isSuccessful)
            {
                deleteFile = true;
            }
            else
            {
                IResponse response = request.response;

                if (response != null)
                {
                    string retryAfter = response.headers.Get("Retry-After");
                    if (string.IsNullOrEmpty(retryAfter))
                    {
                        // No Retry-After header

                        switch (request.response.status)
                        {
                            case HTTPStatus.BadRequest:          // 400
                            case HTTPStatus.Unauthorized:        // 401
                            case HTTPStatus.Forbidden:           // 403
                            case HTTPStatus.NotFound:            // 404
                            case HTTPStatus.MethodNotAllowed:    // 405
                            case HTTPStatus.NotAcceptable:       // 406
                            case HTTPStatus.Conflict:            // 409
                            case HTTPStatus.Gone:                // 410
                            case HTTPStatus.PreconditionFailed:  // 412
                            case HTTPStatus.RequestEntityTooLarge: // 413
                            case HTTPStatus.RequestUriTooLong:   // 414
                            case HTTPStatus.UnsupportedMediaType:// 415
                            case HTTPStatus.NotImplemented:      // 501
                            case HTTPStatus.HTTPVersionNotSupported: // 505
                                deleteFile = true;
                                sendDisabled = true;
                                LogError("Unexpected response from server, disabling logging for this session.");
                                break;
                            // Any status not listed, for example 500 or 503, keeps the file for a
                            // later attempt.
                            default:
                                isSending = false;
                                break;
                        }
                    }
                }
                else
                {
                    // No response, perhaps transport error?
                    isSending = false;
                }
            }

            if (deleteFile)
            {
                File.Delete(file);
            }
        }

        private void DeleteExpiredUnsentFiles()
        {
            if (_dataFolder == null || !Directory.Exists(_dataFolder))
            {
                return;
            }

            // Skips while a send is in progress, leaving the files a running loop may still post.
            if (isSending)
            {
                return;
            }

            DateTime now = DateTime.UtcNow;

            string[] files = Directory.GetFiles(_dataFolder, LOGFILE_PREFIX + "*");
            // Sorted oldest first, so prevSessionId always refers to an earlier file.
            Array.Sort(files);

            // Set only when a file is deleted for age; any later file with that session id is then
            // deleted whatever its own age. With the 28-day limit: files of session A saved 30
            // days and 1 day ago, then one of session B from 1 day ago; A's first is too old and
            // deleted, A's second follows as the same session, and B's is kept.
            string prevSessionId = null;

            foreach (string file in files)
            {
                string fileName = Path.GetFileName(file);
                DateTime fileDateTime;
                if (!TimeUtility.TryParseSortableNumber(fileName.Substring(LOGFILE_PREFIX.Length), out fileDateTime))
                {
                    continue;
                }

                try
                {
                    string sessionId;
                    try
                    {
                        // Session.sessionId must be first property in json so that loading the file does not need to de-serialize whole file
                        byte[] data = FileUtil.Load(file);
                        string json = Encoding.UTF8.GetString(data, 0, data.Length);
                        Session session = JsonConvert.DeserializeObject<Session>(json, JsonSettings.defaultSettings);
                        sessionId = session.sessionId;
                    }
                    catch (Exception)
                    {
                        // File is corrupted and cannot be loaded
                        File.Delete(file);
                        continue;
                    }

                    // File contains events that were saved but no send response was not received for this session.
                    // We do not want to resend the same events as that will make analysis harder,
                    // so just delete first file with session id equal to previous file.
                    if (prevSessionId == sessionId)
                    {
                        File.Delete(file);
                        continue;
                    }

                    // File contains events that were saved but no send response was not received for this session.
                    // Delete events if they are older than maximum age.
                    // Name of last session file (sessionId) is maintained so we know what is the latest session so far.
                    double age = (now - fileDateTime).TotalSeconds;
                    if (age > _maximumDataAgeInSeconds)
                    {
                        File.Delete(file);
                        prevSessionId = sessionId;
                    }
                }
                catch (Exception e)
                {
                    LogError("CleanupUnsentFiles: Error handling file: " + file + ", " + e);
                }
            }
        }

        /// <summary>
        /// Calls compile in only when STATISTICS_DEBUG_LOGS or BACKEND_DEBUG_LOGS is defined;
        /// otherwise they and their argument expressions are removed.
        /// </summary>
        [System.Diagnostics.Conditional("STATISTICS_DEBUG_LOGS"), System.Diagnostics.Conditional("BACKEND_DEBUG_LOGS")]
        private void Log(string msg)
        {
            Debug.Log("[EventLogger] " + msg);
        }

        /// <summary>
        /// Errors and warnings always reach the Unity console, with the same prefix as Log.
        /// </summary>
        private void LogError(string msg)
        {
            Debug.LogError("[EventLogger] " + msg);
        }

        private void LogWarning(string msg)
        {
            Debug.LogWarning("[EventLogger] " + msg);
        }
    }
}
