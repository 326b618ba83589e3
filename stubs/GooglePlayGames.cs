// Stand-in for Google Play Games (GooglePlayGames): no service; the platform hands achievements on to
// the engine's Social record of this run.
using System;
using UnityEngine;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
        }

        public static void Activate()
        {
            Instance = new PlayGamesPlatform();
            Console.WriteLine("Play Games platform active");
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            Social.achievements.TryGetValue(achievementID, out double done);
            Social.achievements[achievementID] = done + steps;
            callback(true);
        }
    }
}
