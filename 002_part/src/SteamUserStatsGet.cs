using Fungus;
using UnityEngine;
using BELVARO.Input;

public class SteamUserStatsGet : MonoBehaviour
{
    /// <summary>
    /// Empty constructor; Unity creates MonoBehaviours itself.
    /// </summary>
    public SteamUserStatsGet()
    {
        
    }
}
