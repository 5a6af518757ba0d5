namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Represents whether we are currently capturing the screen.
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        /// Capture mode is unknown
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The user is not capturing video
        /// </summary>
        File = 0,

        /// <summary>
        /// The user is capturing video
        /// </summary>
        Stream = 1
    }

    /// <summary>
    /// Set of quality levels supported.
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// SD
        /// </summary>
        SD = 0,

        /// <summary>
        /// HD
        /// </summary>
        HD = 1,

        /// <summary>
        /// XHD
        /// </summary>
        XHD = 2,

        /// <summary>
        /// FullHD
        /// </summary>
        FullHD = 3
    }

    /// <summary>
    /// Overlay state. May be overlaz may be Capturing.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The overlay UI is being shown.
        /// </summary>
        Shown = 1,

        /// <summary>
        /// Report that a video is actively being captured.
        /// </summary>
        Started = 2,

        /// <summary>
        /// Report that the video is not being captured.
        /// </summary>
        Stopped = 3,

        /// <summary>
        /// Report that the overlay is no longer being shown.
        /// This means a timeout has happened.
        /// </summary>
        Dismissed = 4
    }
}
