/// <summary>
/// Groups leaderboard and achievement identifiers as string constants, one per region's
/// top-distance leaderboard plus a test board and several achievement tiers; the class holds no
/// state or methods.
/// </summary>
public static class LeaderboardManager
{
    /// <summary>
    /// Const strings are copied into each caller at compile time, so changing a value takes effect
    /// only after every referencing assembly is rebuilt.
    /// </summary>
    public const string leaderboard_western_top_distances	=	"LEADERBOARD_WESTERN_TOP_DISTANCES_ID";
    
    public const string leaderboard_desert_top_distances	=	"LEADERBOARD_DESERT_TOP_DISTANCES_ID";
    
    public const string leaderboard_alps_top_distances		=	"LEADERBOARD_ALPS_TOP_DISTANCES_ID";
    
    public const string leaderboard_test_best_distance	=	"LEADERBOARD_TEST_BEST_DISTANCE_ID";
    
    public const string leaderboard_greece_top_distances	=	"LEADERBOARD_GREECE_TOP_DISTANCES_ID";
    
    /// <summary>
    /// Achievement constants sit among leaderboard ones; declaration order carries no meaning.
    /// </summary>
    public const string achievement_beginner = "ACHIEVEMENT_BEGINNER_ID";
    
    public const string achievement_expert= "ACHIEVEMENT_EXPERT_ID";
    
    public const string achievement_talented = "ACHIEVEMENT_TALENTED_ID";
    
    public const string leaderboard_winter_top_distances	=	"LEADERBOARD_WINTER_TOP_DISTANCES_ID";
    
    public const string leaderboard_island_top_distances	=	"LEADERBOARD_ISLAND_TOP_DISTANCES_ID";
    
    public const string achievement_newbie = "ACHIEVEMENT_NEWBIE_ID";
    
    public const string achievement_rookie = "ACHIEVEMENT_ROOKIE_ID";
    
}
