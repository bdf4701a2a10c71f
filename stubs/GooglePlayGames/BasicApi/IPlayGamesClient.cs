// Stand-in for the Google Play Games plugin (not Google's code): what a client of the service does.
using System;

namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient
	{
		void Authenticate(Action<bool> callback);
		bool IsAuthenticated();
		void SignOut();
		string GetUserDisplayName();
		void UnlockAchievement(string achievementId, Action<bool> callback);
		void SubmitScore(string leaderboardId, long score, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI(string leaderboardId);
		void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
		void LoadState(int slot, OnStateLoadedListener listener);
	}

	// What the game gives to hear how a cloud save slot was saved or loaded.
	public interface OnStateLoadedListener
	{
		void OnStateLoaded(bool success, int slot, byte[] data);
		byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);
		void OnStateSaved(bool success, int slot);
	}
}
