/// <summary>
/// Play Games ids of the achievements and leaderboards. The store's ids are not in the project,
/// so each constant holds its own name.
/// </summary>
public static class GPGSIds
{
    public const string achievement_1_ = "achievement_1_";
    public const string achievement_2_ = "achievement_2_";
    public const string achievement_3_ = "achievement_3_";
    public const string achievement_4_ = "achievement_4_";
    public const string achievement_5_ = "achievement_5_";
    public const string leaderboard_total_medals = "leaderboard_total_medals";
    public const string leaderboard_highest_stages = "leaderboard_highest_stages";
}
