// Stand-in for the engine's Social API (Game Center achievements): it reports nothing, and tells
// the caller so.
using System;

namespace UnityEngine.SocialPlatforms
{
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}
	}
}
