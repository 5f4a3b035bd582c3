/*
 * Maps each game to its scene name, its leaderboard ID and the achievement granted for playing it.
 * A value with no case gives null from the two string lookups. It gives EatEmAndSanta from the
 * achievement lookup, because only that switch has a default.
 */
namespace com.galdeno.santaquest.shared
{

public static class GameIDUtils
{
	/// <summary>
	/// Returns null for a game ID with no case, so a caller loading the scene has to handle a null
	/// name.
	/// </summary>
	public static string ToSceneName(GameID gameID) {
		string sceneName = null;
		switch (gameID) {
		case GameID.PorridgeEating:
			sceneName = "PorridgeEating";
			break;
		case GameID.CandyCaneWalking:
			sceneName = "CandyCaneWalking";
			break;
		case GameID.SantaDancing:
			sceneName = "SantaDancing";
			break;
		case GameID.ReindeerRiding:
			sceneName = "ReindeerRiding";
			break;
		case GameID.SledSliding:
			sceneName = "SledSliding";
			break;
		case GameID.PresentStacking:
			sceneName = "PresentStacking";
			break;
		}
		return sceneName;
	}

	/// <summary>
	/// Like ToSceneName, this returns null for an ID that has no case.
	/// </summary>
	public static string ToLeaderboardID(GameID gameID) {
		string leaderboardID = null;
		switch (gameID) {
		case GameID.PorridgeEating:
			leaderboardID = "YOUR_PORRIDGE_EATING_LEADERBOARD_ID";
			break;
		case GameID.CandyCaneWalking:
			leaderboardID = "YOUR_CANDY_CANE_WALKING_LEADERBOARD_ID";
			break;
		case GameID.SantaDancing:
			leaderboardID = "YOUR_SANTA_DANCING_LEADERBOARD_ID";
			break;
		case GameID.ReindeerRiding:
			leaderboardID = "YOUR_REINDEER_RIDING_LEADERBOARD_ID";
			break;
		case GameID.SledSliding:
			leaderboardID = "YOUR_SLED_SLIDING_LEADERBOARD_ID";
			break;
		case GameID.PresentStacking:
			leaderboardID = "YOUR_PRESENT_STACKING_LEADERBOARD_ID";
			break;
		}
		return leaderboardID;
	}

	/// <summary>
	/// The default case means an unlisted ID yields EatEmAndSanta rather than an error.
	/// </summary>
	public static AchievementID ToPlayedGameAchievementID(GameID gameID) {
		AchievementID achievementID;
		switch (gameID) {
		case GameID.PorridgeEating:
			achievementID = AchievementID.EatEmAndSanta;
			break;
		case GameID.CandyCaneWalking:
			achievementID = AchievementID.WalkTheLine;
			break;
		case GameID.SantaDancing:
			achievementID = AchievementID.SantaNightFever;
			break;
		case GameID.ReindeerRiding:
			achievementID = AchievementID.BareBackRiding;
			break;
		case GameID.SledSliding:
			achievementID = AchievementID.SledAlive;
			break;
		case GameID.PresentStacking:
			achievementID = AchievementID.CatchMeIfYouCan;
			break;
		default:
			achievementID = AchievementID.EatEmAndSanta;
			break;
		}
		return achievementID;
	}

}

}
