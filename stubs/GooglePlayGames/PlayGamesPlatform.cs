// Stand-in for the Google Play Games plugin (not Google's code): the social platform that hands
// each call to the client that src's PlayGamesClientFactory gives (DummyClient off a phone).
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		readonly IPlayGamesClient client;
		readonly PlayGamesLocalUser user;

		PlayGamesPlatform(IPlayGamesClient client)
		{
			this.client = client;
			user = new PlayGamesLocalUser(client);
		}

		public static PlayGamesPlatform Instance { get; private set; }

		// Each launch of the game activates it once; it becomes Social.Active.
		public static PlayGamesPlatform Activate()
		{
			Instance = new PlayGamesPlatform(PlayGamesClientFactory.GetPlatformPlayGamesClient());
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }
		public bool IsAuthenticated() { return client.IsAuthenticated(); }
		public void SignOut() { client.SignOut(); }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			// Progress under 100 gives false here without reaching the client, while the plugin
			// itself reveals an achievement that is reported with progress 0.
			if (progress >= 100) client.UnlockAchievement(achievementID, callback);
			else callback(false);
		}

		public void ReportScore(long score, string board, Action<bool> callback) { client.SubmitScore(board, score, callback); }
		public void ShowAchievementsUI() { client.ShowAchievementsUI(); }
		public void ShowLeaderboardUI() { client.ShowLeaderboardUI(null); }
		public void ShowLeaderboardUI(string leaderboardId) { client.ShowLeaderboardUI(leaderboardId); }
		public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener) { client.UpdateState(slot, data, listener); }
		public void LoadState(int slot, OnStateLoadedListener listener) { client.LoadState(slot, listener); }

		class PlayGamesLocalUser : ILocalUser
		{
			readonly IPlayGamesClient client;
			public PlayGamesLocalUser(IPlayGamesClient client) { this.client = client; }
			public string userName { get { return client.GetUserDisplayName(); } }
			public bool authenticated { get { return client.IsAuthenticated(); } }
			public void Authenticate(Action<bool> callback) { client.Authenticate(callback); }
		}
	}
}
