/// <summary>
/// Constant identifier strings for one Google Play Games event and one achievement.
/// </summary>
public static class GPGSIds
{
    public const string event_temp_event = "YOUR_EVENT_ID";
    public const string achievement_example_achievement = "YOUR_ACHIEVEMENT_ID";
}
