/*
 * Every scene of the game, registered with the player by name, and the prefabs that the scripts
 * load from Resources.
 */
using com.galdeno.santaquest.shared;
using UnityEngine;

namespace com.galdeno.santaquest.example
{
	public static class Scenes
	{
		/// <summary>
		/// The scene that the player loads first.
		/// </summary>
		public const string first = "Intro";

		public static void Register()
		{
			Player.AddResource("ScoreUp", Player.Prefab("ScoreUp", scoreUp =>
			{
				Kit.Add<ScoreUp>(scoreUp, "lifespan", 1f, "velocityY", 60f);
			}));
			Player.AddResource("Soomla", Player.Prefab("Soomla", soomla =>
			{
				Kit.Add<SantaQuestStore>(soomla);
			}));

			IntroScene.Register();
			GamesMenuScene.Register();
			StoreScene.Register();
			TiledGameScene.Register();
			ReindeerRidingScene.Register();
			CandyCaneWalkingScene.Register();
			SantaDancingScene.Register();
			PorridgeEatingScene.Register();
			PresentStackingScene.Register();
			SledSlidingScene.Register();
		}
	}
}
