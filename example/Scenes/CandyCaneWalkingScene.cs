using com.galdeno.santaquest.shared;
using UnityEngine;
using AudioType = com.galdeno.santaquest.shared.AudioType;

namespace com.galdeno.santaquest.example
{
	/// <summary>
	/// Candy cane walking: the walker drifts between four lanes and is steered by swipes; gates and
	/// powerups scroll in from the right, each gate trailed by a checker that counts it as missed
	/// unless the walker went through it.
	/// </summary>
	public static class CandyCaneWalkingScene
	{
		/// <summary>
		/// Where movers come in beyond the right edge, where the walker walks, and where movers leave
		/// beyond the left edge.
		/// </summary>
		private const float spawnX = 8f;
		private const float walkerX = -5f;
		private const float destroyerX = -9f;

		public static void Register()
		{
			Kit.AddScene("CandyCaneWalking", false, () =>
			{
				GameScene scene = new GameScene(GameID.CandyCaneWalking, 0f, 1.5f, 4f);

				GameObject background = Kit.Obj("Background", scene.world, 0f, 1.5f, 5f);
				Kit.Add<MeshRenderer>(background).material = new Material("candy cane background");
				Kit.Add<BackgroundScrollerScriptCandyCane>(background);

				GameObject john = Kit.Obj("John", scene.world, -6f, 4.8f, 1f);
				Kit.SpriteArt(john, "john");

				// Movers scroll at 40 units a second for each unit of speed, so these let a gate
				// cross the screen in under two seconds; the score label rolls a gate's points in
				// about a second.
				GameObject gameObject = Kit.Obj("Candy Cane Game", scene.world);
				CandyCaneGame game = Kit.Add<CandyCaneGame>(gameObject,
					"wellDoneVoiceClips", Kit.Clips("well done", 3),
					"dizzyVoiceClips", Kit.Clips("dizzy", 2),
					"John", john,
					"scoreDisplayBaseIncreaseSpeed", 2000,
					"speed", 0.2f,
					"normal_speed", 0.2f,
					"high_speed", 0.4f);

				GameObject walker = Kit.Obj("Walker", scene.world, walkerX, game.y_positions[0], -3.5f);
				Kit.SpriteArt(walker, "walker");
				Kit.Add<Animator>(walker);
				Kit.Box(walker, 1f, 1f, 0.8f, true);
				Kit.Add<CandyCaneController>(walker,
					"game", game,
					"touchPowerupGate", Kit.Sound(Kit.Obj("Powerup Gate Sound", walker.transform), AudioType.SoundEffect, Kit.Clip("powerup gate")),
					"touchRegularGate", Kit.Sound(Kit.Obj("Regular Gate Sound", walker.transform), AudioType.SoundEffect, Kit.Clip("regular gate")));

				// The game turns the catcher off at game over and on at a revive; nothing here is a
				// TiledGameCatchable, so it needs no box.
				CandyCaneGameCatcher catcher = Kit.Add<CandyCaneGameCatcher>(Kit.Obj("Catcher", scene.world, walkerX), "game", game);
				Kit.Set(game, "catcher", catcher);

				Kit.Box(Kit.Add<CandyCaneGameDestroyer>(Kit.Obj("Destroyer", scene.world, destroyerX, 1.5f), "game", game).gameObject, 1f, 20f, 20f, true);

				// The spawner stays outside the game roots: hiding them for the instructions would
				// end its Invoke chain for good.
				Kit.Add<CandyCaneSpawnScript>(Kit.Obj("Spawner", null, spawnX),
					"game", game,
					"spawnParent", Kit.Obj("Movers", scene.world).transform,
					"objectPrefabs", new GameObject[] {
						Mover("Gate", "item", "gate"),
						Mover("Striped Gate", "item", "striped gate"),
						Mover("Multiplier Powerup", "powerup_multiplier", "multiplier powerup"),
						Mover("Score Powerup", "powerup_score", "score powerup"),
						Mover("Speed Powerup", "powerup_speed", "speed powerup"),
						Mover("Straight Powerup", "powerup_straight", "straight powerup") },
					"checkerPrefab", Kit.Prefab<CandyCaneMoverScript>("Checker", checker =>
					{
						// Spans every lane, so that it meets the walker wherever it walks.
						checker.tag = "checker";
						Kit.Box(checker, 1f, 12f, 10f);
						Kit.Add<CandyCaneMoverScript>(checker);
					}).gameObject);

				scene.Finish(game);
			});
		}

		/// <summary>
		/// A gate or powerup: a box one lane high, so that it meets the walker only in its own lane.
		/// </summary>
		private static GameObject Mover(string name, string tag, string art)
		{
			return Kit.Prefab<CandyCaneMoverScript>(name, mover =>
			{
				mover.tag = tag;
				Kit.SpriteArt(mover, art);
				Kit.Box(mover, 1f, 1f, 0.8f);
				Kit.Add<CandyCaneMoverScript>(mover);
			}).gameObject;
		}
	}
}
