// Stand-in for Google Play Games services: sign-in always succeeds, and each leaderboard's best
// score is kept in leaderboard.json in the data folder (Application.persistentDataPath), shaped
// {"board-id": best}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		readonly ILocalUser user = new LocalUser();

		/// <summary>
		/// Makes a new platform on each call, where the real Activate hands back one shared
		/// instance.
		/// </summary>
		public static PlayGamesPlatform Activate() {
			var platform = new PlayGamesPlatform();
			Social.Active = platform;
			Print("activated");
			return platform;
		}

		public ILocalUser localUser { get { return user; } }

		public void ReportScore(long score, string board, Action<bool> callback) {
			Dictionary<string, long> best = Load();
			long old;
			if (!best.TryGetValue(board, out old) || score > old) {
				best[board] = score;
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
				File.WriteAllText(FilePath, JsonSerializer.Serialize(best, new JsonSerializerOptions { WriteIndented = true }));
			}
			Print("score " + score + " reported to " + board);
			if (callback != null)
				callback(true);
		}

		/// <summary>
		/// Prints the kept best score to the console, where the real platform opens its leaderboard
		/// screen.
		/// </summary>
		public void ShowLeaderboardUI(string board) {
			long best;
			if (Load().TryGetValue(board, out best))
				Print("leaderboard " + board + ": best " + best);
			else
				Print("leaderboard " + board + ": no scores");
		}

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "leaderboard.json"); } }

		static Dictionary<string, long> Load() {
			if (!File.Exists(FilePath))
				return new Dictionary<string, long>();
			return JsonSerializer.Deserialize<Dictionary<string, long>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, long>();
		}

		static void Print(string line) {
			Console.WriteLine("[playgames] " + line);
		}

		class LocalUser : ILocalUser {
			public void Authenticate(Action<bool> callback) {
				Print("signed in");
				if (callback != null)
					callback(true);
			}
		}
	}
}
