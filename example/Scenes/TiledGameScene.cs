using com.galdeno.santaquest.shared;
using UnityEngine;
using AudioType = com.galdeno.santaquest.shared.AudioType;

namespace com.galdeno.santaquest.example
{
	/// <summary>
	/// The tiled catching game: tiles of items scroll in from the right at a steady interval; the
	/// catcher swipes between four lanes in depth to catch the catchables, the touchables above
	/// are tapped, and what gets past leaves through the destroyer on the left.
	/// </summary>
	public static class TiledGameScene
	{
		/// <summary>
		/// The catcher's lanes in depth, bottom lane first.
		/// </summary>
		private static readonly float[] lanes = { -2f, 0f, 2f, 4f };

		/// <summary>
		/// The height of the touchables, above the catcher's reach and off the screen's centre,
		/// where swipes begin.
		/// </summary>
		private const float touchableY = 3f;

		private const float tileVelocityX = -4f;
		private const float tileWidth = 12f;

		public static void Register()
		{
			Kit.AddScene("TiledGame", false, () =>
			{
				GameScene scene = new GameScene(GameID.CandyCaneWalking, 0f, 1f, 5f);

				// The score thresholds and the slow time are set to fit rounds of these few tiles.
				GameObject gameObject = Kit.Obj("Tiled Game", scene.world);
				TiledGame game = Kit.Add<TiledGame>(gameObject,
					"gameID", GameID.CandyCaneWalking,
					"competentAchievement", AchievementID.CompetentCandyCaneWalker,
					"veteranAchievement", AchievementID.VeteranCandyCaneWalker,
					"olympianAchievement", AchievementID.OlympianCandyCaneWalker,
					"competentScore", 500,
					"veteranScore", 1500,
					"olympianScore", 5000,
					"slowDuration", 6f);

				GameObject catcher = Kit.Obj("Catcher", scene.world, -4f, 0f, lanes[0]);
				Kit.SpriteArt(catcher, "catcher");
				Kit.Box(catcher, 1f, 1f);
				Kit.Set(game, "catcher", Kit.Add<TiledGameCatcher>(catcher, "game", game, "zs", lanes));

				GameObject destroyer = Kit.Obj("Destroyer", scene.world, -11f, 1f, 1f);
				Kit.Box(destroyer, 2f, 12f, 20f, true);
				Kit.Add<TiledGameDestroyer>(destroyer, "game", game);

				Transform goalPopup = Kit.Prefab<Transform>("Goal Popup", popup =>
				{
					Kit.Add<UILabel>(popup).text = "Goal!";
					Kit.Add<ScoreUp>(popup, "lifespan", 1f, "velocityY", 1f);
				});
				GameObject[] tilePrefabs =
				{
					Tile("Chain Tile", goalPopup,
						Item<TiledGameCatchable>("Normal Catchable", TiledGameItem.Type.Normal, 1, 0f, 0),
						Item<TiledGameCatchable>("Normal Catchable", TiledGameItem.Type.Normal, 1, 2f, 0),
						Item<TiledGameCatchable>("Normal Catchable", TiledGameItem.Type.Normal, 1, 4f, 0),
						Item<TiledGameCatchable>("Normal Catchable", TiledGameItem.Type.Normal, 2, 6f, 1),
						Item<TiledGameCatchable>("Normal Catchable", TiledGameItem.Type.Normal, 2, 8f, 1),
						Item<TiledGameTouchable>("Normal Touchable", TiledGameItem.Type.Normal, 3, 10f, -1)),
					Tile("Goal Tile", goalPopup,
						Item<TiledGameCatchable>("Goal Catchable", TiledGameItem.Type.Goal, 4, 0f, 1),
						Item<TiledGameCatchable>("Lose Life Catchable", TiledGameItem.Type.LoseLife, 5, 2f, 0),
						Item<TiledGameCatchable>("Goal Catchable", TiledGameItem.Type.Goal, 4, 4f, 1),
						Item<TiledGameTouchable>("Goal Touchable", TiledGameItem.Type.Goal, 6, 6f, -1),
						Item<TiledGameCatchable>("Normal Catchable", TiledGameItem.Type.Normal, 7, 8f, 2)),
					Tile("Bonus Tile", goalPopup,
						Item<TiledGameCatchable>("Gain Life Catchable", TiledGameItem.Type.GainLife, 8, 0f, 2),
						Item<TiledGameCatchable>("Slow Catchable", TiledGameItem.Type.Slow, 9, 4f, 3),
						Item<TiledGameTouchable>("Normal Touchable", TiledGameItem.Type.Normal, 10, 6f, -1),
						Item<TiledGameCatchable>("Lose Life Catchable", TiledGameItem.Type.LoseLife, 11, 8f, 0)),
				};
				Kit.Add<TileSpawningPoint>(Kit.Obj("Tile Spawning Point", scene.world, 10f, 0f, 0f),
					"game", game,
					"tileVelocityX", tileVelocityX,
					"tileWidth", tileWidth,
					"tilePrefabs", tilePrefabs);

				scene.Finish(game, false);
			});
		}

		/// <summary>
		/// Makes one item in a tile prefab being built.
		/// </summary>
		private delegate void ItemBuilder(Transform tile, Transform goalPopup);

		/// <summary>
		/// An item of the type and id, at x along the tile, in a lane or, for lane -1, on the
		/// touchables' row; a goal caught or tapped spawns the goal popup.
		/// </summary>
		private static ItemBuilder Item<T>(string name, TiledGameItem.Type type, int id, float x, int lane) where T : TiledGameItem
		{
			return (tile, goalPopup) =>
			{
				GameObject item = (lane < 0)
					? Kit.Obj(name, tile, x, touchableY, lanes[0])
					: Kit.Obj(name, tile, x, 0f, lanes[lane]);
				Kit.SpriteArt(item, name.ToLowerInvariant());
				Kit.Box(item, 1f, 1f, 1f, true);
				AudioSource hitAudio = Kit.Sound(item, AudioType.SoundEffect, Kit.Clip(type.ToString().ToLowerInvariant() + " hit"));
				Kit.Add<T>(item,
					"_type", type,
					"_id", id,
					"audioToPlayOnHit", hitAudio,
					"prefabsToSpawnOnHit", (type == TiledGameItem.Type.Goal) ? new Transform[] { goalPopup } : new Transform[0]);
			};
		}

		/// <summary>
		/// A tile prefab: its items, and at its trailing edge, below the lanes where no tap lands,
		/// the box by which the destroyer takes the tile once all its items have passed.
		/// </summary>
		private static GameObject Tile(string name, Transform goalPopup, params ItemBuilder[] items)
		{
			return Kit.Prefab<Transform>(name, tile =>
			{
				Kit.SpriteArt(tile, name.ToLowerInvariant());
				Kit.Box(tile, 0.5f, 1f, 1f).center = new Vector3(tileWidth - 1f, -3f, 0f);
				foreach (ItemBuilder item in items)
				{
					item(tile.transform, goalPopup);
				}
			}).gameObject;
		}
	}
}
