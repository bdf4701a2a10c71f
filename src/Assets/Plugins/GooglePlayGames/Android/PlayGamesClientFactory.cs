/*
 * Picks the Play Games client implementation: a dummy client in the Unity Editor, otherwise the
 * Android client.
 */
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    internal class PlayGamesClientFactory
    {
        /// <summary>
        /// Each call creates a new instance.
        /// </summary>
        internal static IPlayGamesClient GetPlatformPlayGamesClient()
        {
            if (Application.isEditor)
            {
                // Always return a dummy client for Editor.
                return new DummyClient();
            }
            return new GooglePlayGames.Android.AndroidClient();
        }
    }
}
