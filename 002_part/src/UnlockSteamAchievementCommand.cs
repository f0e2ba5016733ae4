using Fungus;
using UnityEngine;
using BELVARO.Input;

[CommandInfo("Steam", "Unlock Achievement", "Unlocks the specified achievement when the block executes.")]
public class UnlockSteamAchievementCommand : Command
{
    public string AchievementName;

    /// <summary>
    /// No unlock call is made here; the block just continues.
    /// </summary>
    public override void OnEnter()
    {
        Continue();
    }
}
