/*
 * Asks Steam for the current user's stats when the object starts.
 */
using Fungus;
using UnityEngine;
using BELVARO.Input;
using Steamworks;

public class SteamUserStatsGet : MonoBehaviour
{
    public SteamUserStatsGet()
    {
        
    }

    void Start()
    {
        SteamUserStats.RequestCurrentStats();
    }
}
