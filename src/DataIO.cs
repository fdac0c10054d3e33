/*
 * Declares shared types with no behavior of their own: a three-state purchase result, a string
 * storage contract keyed by name, and a static table of achievement identifier strings.
 */
using UnityEngine;

/// <summary>
/// BUY_UNPROCESSED is zero, so a default-initialized field or a cast of 0 reads as not yet decided
/// rather than as accepted or refused.
/// </summary>
public enum BuyProcess
{
    BUY_UNPROCESSED = 0,
    BUY_OK = 1,
    BUY_NO = 2,
}

/// <summary>
/// Implementations store and fetch whole strings by name; Save reports success as a bool, while
/// what Load returns for an unknown name is up to each implementation.
/// </summary>
public interface IDataIO
{
    string Load(string dataName);
    bool Save(string dataName, string data);
}

/// <summary>
/// Being const, these values are copied into every caller at compile time; each field pairs a
/// readable name with an opaque identifier string.
/// </summary>
public static class GPGSIds
{
    public const string achievement_mimicking_mansion = "CgkI_fiZqcUKEAIQCQ";
    public const string achievement_mysterious_puzzle_piece = "CgkI_fiZqcUKEAIQBA";
    public const string achievement_the_frustrated = "CgkI_fiZqcUKEAIQCw";
    public const string achievement_wheel_of_puzzles = "CgkI_fiZqcUKEAIQAw";
    public const string achievement_the_butler_of_the_the_mansion = "CgkI_fiZqcUKEAIQFA";
    public const string achievement_magical_mansion = "CgkI_fiZqcUKEAIQBw";
    public const string achievement_adventurous_mansion = "CgkI_fiZqcUKEAIQCA";
    public const string achievement_the_legend_of_the_mansion = "CgkI_fiZqcUKEAIQFQ";
    public const string achievement_crown_of_puzzle = "CgkI_fiZqcUKEAIQBg";
    public const string achievement_sliding_master = "CgkI_fiZqcUKEAIQDg";
    public const string achievement_wall_of_puzzles = "CgkI_fiZqcUKEAIQAg";
    public const string achievement_veteran_saboteur = "CgkI_fiZqcUKEAIQEQ";
    public const string achievement_great_scientist = "CgkI_fiZqcUKEAIQEw";
    public const string achievement_distorted_mansion = "CgkI_fiZqcUKEAIQCg";
    public const string achievement_master_caller = "CgkI_fiZqcUKEAIQEA";
    public const string achievement_lead_engineer = "CgkI_fiZqcUKEAIQEg";
    public const string achievement_twirling_master = "CgkI_fiZqcUKEAIQDw";
    public const string achievement_antique_lantern = "CgkI_fiZqcUKEAIQDA";
    public const string achievement_tiara_of_puzzle = "CgkI_fiZqcUKEAIQBQ";
    public const string achievement_a_puzzle_piece = "CgkI_fiZqcUKEAIQAQ";
    public const string achievement_puppet_destroyer = "CgkI_fiZqcUKEAIQDQ";
}
