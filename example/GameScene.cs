/*
 * What every game scene holds beside the game's own parts: the main camera, the UI root, the HUD
 * (countdown, score, multiplier and lives labels, pause button), the pause and game-over menus,
 * JohnDunsworth, and the instructions that show on the game's first play.
 */
using com.galdeno.santaquest.shared;
using UnityEngine;
using AudioType = com.galdeno.santaquest.shared.AudioType;

namespace com.galdeno.santaquest.example
{
	public sealed class GameScene
	{
		public readonly Camera camera;
		public readonly Transform ui;

		/// <summary>
		/// The game's own objects; hidden, with the HUD, while the instructions show.
		/// </summary>
		public readonly Transform world;
		public readonly Transform hud;
		public readonly UILabel countDown;
		public readonly UILabel score;
		public readonly UILabel multiplier;
		public readonly UILabel lives;
		public readonly UILabel livesUnit;
		public readonly JohnDunsworth john;
		public GameObject pausedMenu;
		public GameObject gameOverMenu;
		public GameObject instructions;

		private readonly GameID gameID;

		public GameScene(GameID gameID, float cameraX, float cameraY, float cameraSize)
		{
			this.gameID = gameID;
			camera = Kit.MainCamera(cameraX, cameraY, cameraSize);
			ui = Kit.UIRoot();
			world = Kit.Obj("Game").transform;
			hud = Kit.Obj("HUD", ui).transform;
			countDown = Kit.Label(hud, "Count Down", "3");
			score = Kit.Label(hud, "Score", "0");
			multiplier = Kit.Label(hud, "Multiplier", "1x");
			lives = Kit.Label(hud, "Lives", "3");
			livesUnit = Kit.Label(hud, "Lives Unit", "Lives");

			GameObject johnObject = Kit.Obj("John Dunsworth", ui, -500f, -250f);
			Kit.Sound(johnObject, AudioType.Voice, null);
			Kit.Add<Animator>(johnObject);
			JohnDunsworth.AudioClipCollection[] introClipCollections = new JohnDunsworth.AudioClipCollection[3];
			for (int i = 0; i < introClipCollections.Length; i++)
			{
				introClipCollections[i].clips = Kit.Clips("intro " + (i + 1), 2);
			}
			john = Kit.Add<JohnDunsworth>(johnObject, "introClipCollections", introClipCollections);
		}

		/// <summary>
		/// Wires the game's labels, menus and JohnDunsworth, its pause button and menus, and the
		/// instructions over the game roots, which are the world and the HUD unless given.
		/// </summary>
		public void Finish(Game game, bool withInstructions = true, params GameObject[] gameRoots)
		{
			Kit.Set(game, "countDownLabel", countDown, "scoreLabel", score, "multiplierLabel", multiplier, "livesLabel", lives, "livesUnitLabel", livesUnit);
			if (Kit.HasField(game, "johnDunsworth"))
			{
				Kit.Set(game, "johnDunsworth", john);
			}

			Kit.Button(hud, "Pause", game, "OnPauseButton", 600f, 320f);

			pausedMenu = Kit.Obj("Paused Menu", ui);
			Kit.Label(pausedMenu.transform, "Paused Title", "Paused", 0f, 100f);
			Kit.Button(pausedMenu.transform, "Resume", game, "OnPauseButton");
			Kit.SceneButton(pausedMenu.transform, "Back", "GamesMenu", false);
			Kit.Set(game, "pausedMenu", pausedMenu);

			gameOverMenu = Kit.Obj("Game Over Menu", ui);
			Kit.Label(gameOverMenu.transform, "Game Over Title", "Game Over", 0f, 100f);
			GameObject revive = Kit.Obj("Revive", gameOverMenu.transform);
			ReviveButton reviveButton = Kit.Add<ReviveButton>(revive, "clickAudio", Kit.Click(revive.transform));
			Kit.OnClick(Kit.Add<UIButton>(revive), reviveButton, "OnNGUIClick");
			Kit.Add<RevivesLabel>(Kit.Obj("Revives", gameOverMenu.transform));
			UIButton leaderboard = Kit.Button(gameOverMenu.transform, "Leaderboard");
			ShowLeaderboardOnClick showLeaderboard = Kit.Add<ShowLeaderboardOnClick>(leaderboard.gameObject, "gameID", gameID, "clickAudio", Kit.Click(leaderboard.transform));
			Kit.OnClick(leaderboard, showLeaderboard, "OnNGUIClick");
			Kit.SceneButton(gameOverMenu.transform, "Back", "GamesMenu", true);
			Kit.Set(game, "gameOverMenu", gameOverMenu);

			if (withInstructions)
			{
				if (gameRoots.Length == 0)
				{
					gameRoots = new GameObject[] { world.gameObject, hud.gameObject };
				}
				instructions = Kit.Obj("Instructions", ui);
				Kit.Label(instructions.transform, "Instructions Text", "How to play " + gameID + ": tap to start");
				Kit.Add<Instructions>(instructions, "gameID", gameID, "gameRoots", gameRoots, "johnDunsworth", john);
			}
		}
	}
}
