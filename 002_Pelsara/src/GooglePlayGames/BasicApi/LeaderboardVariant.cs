namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        /// <summary>Retrieves leaderboard scores / ranks around the top scores</summary>
        TopScores = 1,
        /// <summary>Retrieves leaderboard scores / ranks around the player score</summary>
        PlayerCentered = 2
    }

    /// <summary>
    /// These enums start at 1, so default(LeaderboardTimeSpan) and the other defaults here match no
    /// member.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }

    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2
    }
}
