/*
 * Stand-in for the Play Games plugin: no games service is reached. The client signs in a local
 * player on the frame after it is asked, keeps the best score per leaderboard and the unlocked
 * achievements for the run, calls back, and prints each call; the UI calls print what it holds.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient
	{
		void Authenticate(Action<bool> callback, bool silent);
		bool IsAuthenticated();
		void ShowAchievementsUI();
		void ShowLeaderboardUI(string leaderboardId);
		void SubmitScore(string leaderboardId, long score, Action<bool> callback);
		void RevealAchievement(string achievementId, Action<bool> callback);
		void UnlockAchievement(string achievementId, Action<bool> callback);
	}
}

namespace GooglePlayGames
{
	public static class PlayGamesClientFactory
	{
		public static IPlayGamesClient GetPlatformPlayGamesClient()
		{
			return new LocalPlayGamesClient();
		}
	}

	internal sealed class LocalPlayGamesClient : IPlayGamesClient
	{
		private bool authenticated;
		private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
		private readonly List<string> unlocked = new List<string>();
		private readonly List<string> revealed = new List<string>();

		public void Authenticate(Action<bool> callback, bool silent)
		{
			Player.Print("games", "signing in");
			Player.NextFrame(() =>
			{
				authenticated = true;
				Player.Print("games", "signed in as Local Player");
				// In this stub, sign-in always succeeds a frame later and reports true, whereas
				// the plugin's sign-in can fail and call back with false.
				callback(true);
			});
		}

		public bool IsAuthenticated()
		{
			return authenticated;
		}

		public void ShowAchievementsUI()
		{
			Player.Print("games", "achievements: " + ((unlocked.Count == 0) ? "none unlocked" : string.Join(", ", unlocked)));
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			long best;
			Player.Print("games", "leaderboard " + leaderboardId + ": " + (bestScores.TryGetValue(leaderboardId, out best) ? "best " + best : "no score"));
		}

		public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
		{
			long best;
			if (!bestScores.TryGetValue(leaderboardId, out best) || score > best)
			{
				bestScores[leaderboardId] = score;
			}
			Player.Print("games", "score " + score + " submitted to " + leaderboardId + " (best " + bestScores[leaderboardId] + ")");
			// Every score is accepted with true and nothing leaves the device; the plugin calls
			// back with false when a submission fails.
			callback(true);
		}

		public void RevealAchievement(string achievementId, Action<bool> callback)
		{
			if (!revealed.Contains(achievementId))
			{
				revealed.Add(achievementId);
			}
			Player.Print("games", "achievement revealed: " + achievementId);
			callback(true);
		}

		public void UnlockAchievement(string achievementId, Action<bool> callback)
		{
			if (!unlocked.Contains(achievementId))
			{
				unlocked.Add(achievementId);
			}
			Player.Print("games", "achievement unlocked: " + achievementId);
			callback(true);
		}
	}
}
