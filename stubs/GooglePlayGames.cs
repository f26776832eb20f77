// Sign-in stand-in for Google Play Games: no real service is reached. Activate makes it Social's
// platform; the local player signs in at once (with PLAY_GAMES_DECLINE_SIGN_IN=1 the first
// sign-in of a run is declined, as a dismissed dialog), and scores and unlocked achievements are
// kept in a file beside the saved data (PlayerPrefs path + ".playgames.json"), from which
// leaderboard ranks are computed. The other types are the ones that
// src/GooglePlayGames/IClientImpl.cs names, as plain declarations.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesClientConfiguration
	{
		public static readonly PlayGamesClientConfiguration DefaultConfiguration = new PlayGamesClientConfiguration();
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}

	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instance;
		static PlayGamesPlatform() { Engine.OnReset += () => instance = null; }
		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance.configuration = configuration; }
		public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

		PlayGamesClientConfiguration configuration;
		bool signedIn;
		bool declineSignIn = Environment.GetEnvironmentVariable("PLAY_GAMES_DECLINE_SIGN_IN") == "1";
		/// <summary>Best score per leaderboard id, per user id.</summary>
		internal readonly Dictionary<string, Dictionary<string, long>> scores = new Dictionary<string, Dictionary<string, long>>();
		internal readonly HashSet<string> achievements = new HashSet<string>();
		readonly string path = Engine.PrefsPath + ".playgames.json";

		class Saved
		{
			public Dictionary<string, Dictionary<string, long>> scores { get; set; }
			public HashSet<string> achievements { get; set; }
		}
		PlayGamesPlatform()
		{
			if (!File.Exists(path)) return;
			Saved saved = JsonSerializer.Deserialize<Saved>(File.ReadAllText(path));
			scores = saved.scores ?? scores;
			achievements = saved.achievements ?? achievements;
		}
		void Save() { File.WriteAllText(path, JsonSerializer.Serialize(new Saved { scores = scores, achievements = achievements })); }

		public ILocalUser localUser { get { return this; } }
		public string id { get { return signedIn ? "local_player" : "0"; } }
		public bool authenticated { get { return signedIn; } }
		public void Authenticate(Action<bool> callback)
		{
			signedIn = !declineSignIn;
			declineSignIn = false;
			callback?.Invoke(signedIn);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!signedIn) { callback?.Invoke(false); return; }
			if (!scores.TryGetValue(board, out Dictionary<string, long> b)) scores[board] = b = new Dictionary<string, long>();
			// Only a higher score replaces the kept one, and LoadScores also ranks higher as
			// better; a real Play Games leaderboard can be set so that lower scores are better,
			// which this one does not follow.
			if (!b.TryGetValue(id, out long old) || old < score) { b[id] = score; Save(); }
			callback?.Invoke(true);
		}
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!signedIn) { callback?.Invoke(false); return; }
			// Progress below 100 is accepted but stores nothing; on the real platform 0 reveals a
			// hidden achievement and values in between advance an incremental one.
			if (progress >= 100 && achievements.Add(achievementID)) Save();
			callback?.Invoke(true);
		}
		public ILeaderboard CreateLeaderboard() { return new Leaderboard(this); }
		public void ShowAchievementsUI() { Console.WriteLine("Play Games: achievements view (" + achievements.Count + " unlocked)"); }
		public void ShowLeaderboardUI() { ShowLeaderboardUI(null); }
		public void ShowLeaderboardUI(string leaderboardId) { Console.WriteLine("Play Games: leaderboard view " + leaderboardId); }

		class Score : IScore
		{
			public long value { get; set; }
			public int rank { get; set; }
			public string userID { get; set; }
		}
		class Leaderboard : ILeaderboard
		{
			readonly PlayGamesPlatform platform;
			string[] filter;
			public Leaderboard(PlayGamesPlatform p) { platform = p; }
			public string id { get; set; }
			public UserScope userScope { get; set; }
			public TimeScope timeScope { get; set; }
			public IScore localUserScore { get; private set; } = new Score();
			public void SetUserFilter(string[] userIDs) { filter = userIDs; }
			/// <summary>Ranks the kept scores of this board, 1 for the best; no score ranks 0.</summary>
			public void LoadScores(Action<bool> callback)
			{
				// Only the local player's own score and rank are filled in, and userScope,
				// timeScope and the SetUserFilter list are never read; the real call fetches the
				// scores from the service with those filters.
				Dictionary<string, long> b = platform.scores.TryGetValue(id ?? "", out Dictionary<string, long> x) ? x : new Dictionary<string, long>();
				Score s = new Score { userID = platform.id };
				if (b.TryGetValue(platform.id, out long mine))
				{
					s.value = mine;
					s.rank = 1 + b.Values.Count(v => v > mine);
				}
				localUserScore = s;
				callback?.Invoke(platform.signedIn);
			}
		}
	}

	public class TokenClient { }
	public class PlatformConfiguration { }
}

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes { Success = 0, NetworkError = 7, InternalError = 8 }
	public class PlayerStats { }
}
namespace GooglePlayGames.BasicApi.Multiplayer { public class Invitation { } }
namespace GooglePlayGames.BasicApi.SavedGame { }
namespace GooglePlayGames.OurUtils { }
namespace GooglePlayGames.Native.PInvoke { }
namespace GooglePlayGames.Certificates { }

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }
	public class PendingResult<R> where R : Result { }
	public class GoogleApiClient { }
}
namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats { }
	public class Stats_LoadPlayerStatsResultObject : Com.Google.Android.Gms.Common.Api.Result
	{
		public Com.Google.Android.Gms.Common.Api.Status getStatus() { return new Com.Google.Android.Gms.Common.Api.Status(); }
	}
}
