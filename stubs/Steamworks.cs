// Stand-in for the Steam client's user stats, which can't run here: this user's achievements, kept in
// memory. As with Steam, nothing is set until the current stats have been requested.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamUserStats
	{
		private static bool s_statsReceived;
		private static readonly HashSet<string> s_set = new HashSet<string>();
		private static readonly HashSet<string> s_stored = new HashSet<string>();

		public static bool RequestCurrentStats() => s_statsReceived = true;

		public static bool SetAchievement(string name)
		{
			if (s_statsReceived) s_set.Add(name);
			return s_statsReceived;
		}

		// Keeps what was set; only stored achievements count as achieved.
		public static bool StoreStats()
		{
			s_stored.UnionWith(s_set);
			return s_statsReceived;
		}

		public static bool GetAchievement(string name, out bool achieved)
		{
			achieved = s_stored.Contains(name);
			return s_statsReceived;
		}
	}
}
