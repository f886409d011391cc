// Stand-in for Unity Ads (UnityEngine.Advertisements, not Unity's): supported, ready after Initialize; Show reports Finished next frame.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		internal static bool isInitialized { get; private set; }
		public static string gameId { get; private set; }
		public static bool testMode { get; private set; }

		public static void Initialize(string gameId, bool testMode = false)
		{
			Advertisement.gameId = gameId;
			Advertisement.testMode = testMode;
			isInitialized = true;
		}

		public static bool IsReady(string placementId = null) { return isInitialized; }

		// The result arrives at the start of the next frame, as a real ad finishes after the call returns.
		public static void Show(string placementId = null, ShowOptions showOptions = null)
		{
			ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
			if (isInitialized)
				Debug.Log("Ad shown: " + (placementId ?? "default"));
			if (showOptions == null || showOptions.resultCallback == null)
				return;
			Action<ShowResult> callback = showOptions.resultCallback;
			Action report = null;
			report = () => { Host.BeforeFrame -= report; callback(result); };
			Host.BeforeFrame += report;
		}
	}
}
