// Engine stand-in: UnityEngine.SocialPlatforms. The default platform has no signed-in user; the
// Play Games sign-in stand-in (stubs/GooglePlayGames.cs) becomes Social.Active once activated.
using System;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Routes Social calls to whichever platform is active; the built-in one fails every sign-in
	/// and report, and Engine.Reset returns to it.
	/// </summary>
	public enum UserScope { Global, FriendsOnly }
	public enum TimeScope { Today, Week, AllTime }

	public interface ILocalUser
	{
		string id { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
	public interface IScore
	{
		long value { get; }
		int rank { get; }
		string userID { get; }
	}
	public interface ILeaderboard
	{
		string id { get; set; }
		UserScope userScope { get; set; }
		TimeScope timeScope { get; set; }
		IScore localUserScore { get; }
		void SetUserFilter(string[] userIDs);
		void LoadScores(Action<bool> callback);
	}
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		ILeaderboard CreateLeaderboard();
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	/// <summary>The platform before any other is activated: nobody signs in.</summary>
	internal class LocalPlatform : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser { get { return this; } }
		public string id { get { return "0"; } }
		public bool authenticated { get { return false; } }
		public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
		public void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
		/// <summary>
		/// Unity's local platform returns a leaderboard object here rather than null.
		/// </summary>
		public ILeaderboard CreateLeaderboard() { return null; }
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		static ISocialPlatform active;
		static Social() { Engine.OnReset += () => active = null; }
		public static ISocialPlatform Active { get { return active ?? (active = new LocalPlatform()); } set { active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
		public static ILeaderboard CreateLeaderboard() { return Active.CreateLeaderboard(); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
