// Stand-in of the Unity engine's platform services: Social (a sign-in succeeds; reported scores and
// achievement progress are kept and logged), Game Center's banner switch, and Unity Ads (Show reports
// Finished through resultCallback).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	/// <summary>The platform used when no other is active: keeps what is reported and writes it to the log.</summary>
	public class Local : ISocialPlatform
	{
		readonly Impl.LocalUser user = new Impl.LocalUser();
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		public virtual ILocalUser localUser { get { return user; } }
		public virtual void ReportProgress(string achievementID, double value, Action<bool> callback)
		{
			progress[achievementID] = value;
			Engine.Log("[social] achievement " + achievementID + " " + value);
			if (callback != null) callback(true);
		}
		public virtual void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			Engine.Log("[social] score " + score + " to " + board);
			if (callback != null) callback(true);
		}
		public virtual void ShowAchievementsUI() { Engine.Log("[social] achievements shown"); }
		public virtual void ShowLeaderboardUI() { Engine.Log("[social] leaderboard shown"); }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		bool signedIn;
		public bool authenticated { get { return signedIn; } }
		public void SetAuthenticated(bool value) { signedIn = value; }
		/// <summary>A sign-in always succeeds.</summary>
		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			Engine.Log("[social] sign-in succeeded");
			if (callback != null) callback(signedIn);
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : Local
	{
		/// <summary>
		/// This body is empty. Unity's Game Center platform uses this switch to show or hide its
		/// achievement banner on iOS, while this stub does nothing.
		/// </summary>
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
		internal static void Reset() { Active = new Local(); }
	}
}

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
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		public static void Initialize(string appId, bool testMode = false) { isInitialized = true; }
		public static bool IsReady(string zoneId = null) { return isInitialized; }
		public static bool isReady(string zoneId = null) { return isInitialized; }
		/// <summary>
		/// Unity Ads plays a video and can report Skipped or Failed. This stub shows nothing and
		/// always reports Finished, one frame later through Engine.NextFrame, and only when a
		/// resultCallback is given.
		/// </summary>
		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			Engine.Log("[ad] video " + (zoneId ?? "default") + " shown: Finished");
			if (options != null && options.resultCallback != null) Engine.NextFrame(() => options.resultCallback(ShowResult.Finished));
		}
		internal static void Reset() { isInitialized = false; }
	}
}
