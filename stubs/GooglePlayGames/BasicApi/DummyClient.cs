// Stand-in for the Google Play Games plugin (not Google's code): the client used off a phone.
// Sign-in succeeds as the local player that the setting GOOGLE_PLAY_GAMES_PLAYER names, else fails.
// The player's cloud save slots, achievements and scores are files in the folder that
// GOOGLE_PLAY_GAMES_DIR names (default: GooglePlayGames in the app's data folder).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public class DummyClient : IPlayGamesClient
	{
		string player;
		// the version of each slot that this phone last saw; another version in the cloud is a conflict
		readonly Dictionary<int, int> seen = new Dictionary<int, int>();

		string Folder {
			get {
				string dir = Environment.GetEnvironmentVariable("GOOGLE_PLAY_GAMES_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Application.persistentDataPath, "GooglePlayGames");
				dir = Path.Combine(dir, player);
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public void Authenticate(Action<bool> callback)
		{
			player = Environment.GetEnvironmentVariable("GOOGLE_PLAY_GAMES_PLAYER");
			callback(IsAuthenticated());
		}

		public bool IsAuthenticated() { return !string.IsNullOrEmpty(player); }
		public void SignOut() { player = null; }
		public string GetUserDisplayName() { return IsAuthenticated() ? player : string.Empty; }

		List<string> Lines(string file)
		{
			string path = Path.Combine(Folder, file);
			return File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
		}

		public void UnlockAchievement(string achievementId, Action<bool> callback)
		{
			if (!IsAuthenticated()) { callback(false); return; }
			List<string> got = Lines("achievements.txt");
			if (!got.Contains(achievementId)) File.AppendAllLines(Path.Combine(Folder, "achievements.txt"), new[] { achievementId });
			callback(true);
		}

		// Keeps each board's best score.
		public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
		{
			if (!IsAuthenticated()) { callback(false); return; }
			List<string> scores = Lines("scores.txt");
			int at = scores.FindIndex(l => l.StartsWith(leaderboardId + " "));
			if (at < 0) scores.Add(leaderboardId + " " + score);
			else if (long.Parse(scores[at].Substring(leaderboardId.Length + 1)) < score) scores[at] = leaderboardId + " " + score;
			File.WriteAllLines(Path.Combine(Folder, "scores.txt"), scores);
			callback(true);
		}

		public void ShowAchievementsUI()
		{
			if (!IsAuthenticated()) return;
			Debug.Log("[Google Play Games] achievements of " + player + ": " + string.Join(", ", Lines("achievements.txt")));
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			if (!IsAuthenticated()) return;
			foreach (string line in Lines("scores.txt")) {
				if (leaderboardId == null || line.StartsWith(leaderboardId + " ")) Debug.Log("[Google Play Games] leaderboard " + line);
			}
		}

		// A slot file holds its version on the first line and the data in base64 on the second.
		bool ReadSlot(int slot, out int version, out byte[] data)
		{
			string path = Path.Combine(Folder, "slot" + slot + ".txt");
			version = 0;
			data = null;
			if (!File.Exists(path)) return false;
			string[] lines = File.ReadAllLines(path);
			version = int.Parse(lines[0]);
			data = Convert.FromBase64String(lines[1]);
			return true;
		}

		void WriteSlot(int slot, int version, byte[] data)
		{
			File.WriteAllLines(Path.Combine(Folder, "slot" + slot + ".txt"), new[] { version.ToString(), Convert.ToBase64String(data) });
			seen[slot] = version;
		}

		public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
		{
			if (!IsAuthenticated()) { listener.OnStateSaved(false, slot); return; }
			int version, known;
			byte[] server;
			if (ReadSlot(slot, out version, out server) && (!seen.TryGetValue(slot, out known) || known != version)) {
				data = listener.OnStateConflict(slot, data, server);
			}
			WriteSlot(slot, version + 1, data);
			listener.OnStateSaved(true, slot);
		}

		public void LoadState(int slot, OnStateLoadedListener listener)
		{
			if (!IsAuthenticated()) { listener.OnStateLoaded(false, slot, null); return; }
			int version;
			byte[] data;
			ReadSlot(slot, out version, out data);
			seen[slot] = version;
			listener.OnStateLoaded(true, slot, data);
		}
	}
}
