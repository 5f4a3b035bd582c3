/*
 * Sends leaderboard, score and achievement requests to the Play Games client, deferring each one
 * until sign-in while the client is not authenticated. Deferred requests wait in a callback queue,
 * and only the request that finds the queue empty starts authentication. The result callback runs
 * every queued request on success and clears the queue either way. Each deferred request re-enters
 * its own method, so it checks authentication again before it calls the client.
 */
using System;
using System.Collections.Generic;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine;

namespace com.galdeno.santaquest.shared
{
    /// <summary>
    /// Wraps the Play Games client for leaderboards, scores and achievements, authenticating first when needed.
    /// </summary>
    public static class SocialHelper
	{
        private static IPlayGamesClient client;

		/// <summary>
		/// A non-empty list means an authentication attempt is in flight. Null entries are kept, so
		/// a call without a callback still marks the attempt.
		/// </summary>
		private static List<Action> postAuthenticateActions = new List<Action>();
		
		
		
		#region Initialization

		static SocialHelper()
		{
	        client = PlayGamesClientFactory.GetPlatformPlayGamesClient();
		}

		#endregion
		
		
		
		#region Authentication
		
		public static void Authenticate(Action postAuthenticateAction=null, bool silent=false)
		{
			bool authenticating = postAuthenticateActions.Count > 0;
			postAuthenticateActions.Add(postAuthenticateAction);
			
			// Later callers only queue, so their silent flag has no effect while an attempt is
			// pending.
			if(!authenticating)
			{
				client.Authenticate(OnAuthenticate, silent);
			}
		}
		
		#endregion
		
		
		
		#region Leaderboard

        public static void ShowLeaderboard(GameID gameID)
		{
			if(client.IsAuthenticated())
			{
                client.ShowLeaderboardUI(GameIDUtils.ToLeaderboardID(gameID));
			}
			else
			{
                Action action = ()=>{ShowLeaderboard(gameID);};
				Authenticate(action);
			}
		}

		#endregion
		
		
		
		#region Score

        public static void SubmitScore(GameID gameID, long score)
		{
			if(client.IsAuthenticated())
			{
                client.SubmitScore(GameIDUtils.ToLeaderboardID(gameID), score, OnSubmitScore);
			}
			else
			{
				Action action = ()=>{SubmitScore(gameID, score);};
				Authenticate(action);
			}
		}
		
		#endregion
		
		
		
		#region Achievement

		public static void ShowAchievements()
		{
			if(client.IsAuthenticated())
			{
				client.ShowAchievementsUI();
			}
			else
			{
				Action action = ShowAchievements;
				Authenticate(action);
			}
		}

		public static void RevealAchievement(AchievementID achievementID)
		{
			if(client.IsAuthenticated())
			{
				client.RevealAchievement(AchievementIDUtils.ToString(achievementID), OnAchievementRevealed);
			}
			else
			{
				Action action = ()=>{RevealAchievement(achievementID);};
				Authenticate(action);
			}
		}
		
		public static void UnlockAchievement(AchievementID achievementID)
		{
			if(client.IsAuthenticated())
			{
				client.UnlockAchievement(AchievementIDUtils.ToString(achievementID), OnAchievementUnlocked);
			}
			else
			{
				Action action = ()=>{UnlockAchievement(achievementID);};
				Authenticate(action);
			}
		}
		
		#endregion
		
		
		
		#region Callbacks
		
		private static void OnAuthenticate(bool success)
		{
			// On failure, the queued requests are dropped without running.
			if(success)
			{
                int count = postAuthenticateActions.Count;

                for(int i=0; i<count; i++)
				{
					if(postAuthenticateActions[i] != null)
					{
						postAuthenticateActions[i]();
					}
				}
			}
			
			// Emptying the queue lets the next Authenticate call start a new attempt.
			postAuthenticateActions.Clear();
		}
		
		private static void OnSubmitScore(bool success)
		{
		}
		
		private static void OnAchievementRevealed(bool success)
		{}
		
		private static void OnAchievementUnlocked(bool success)
		{}
		
		#endregion
    }
}
