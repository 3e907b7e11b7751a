// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): not supported here; an ad that
// is asked for anyway fails at once and its callback is told so.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return false; } }
		public static bool allowPrecache;
		public static void Initialize(string gameId, bool testMode) { }

		public static void Show(string zoneId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
		}
	}
}
