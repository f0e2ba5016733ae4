using Fungus;
using UnityEngine;
using BELVARO.Input;
using Steamworks;

[CommandInfo("Steam", "Unlock Achievement", "Unlocks the specified achievement when the block executes.")]
public class UnlockSteamAchievementCommand : Command
{
    public string AchievementName;

    /// <summary>
    /// Unlocks the achievement and stores the stats; the block then continues.
    /// </summary>
    public override void OnEnter()
    {
        SteamUserStats.SetAchievement(AchievementName);
        SteamUserStats.StoreStats();
        Continue();
    }
}
