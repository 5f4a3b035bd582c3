using com.galdeno.santaquest.shared;
using UnityEngine;

namespace com.galdeno.santaquest.example
{
	/// <summary>
	/// The store, reached from the games menu: revive packs, the catalogue's items, restoring
	/// purchases, the revive balance and the outfit selector.
	/// </summary>
	public static class StoreScene
	{
		public static void Register()
		{
			Kit.AddScene("Store", true, () =>
			{
				Kit.MainCamera(0f, 0f, 5f);
				Transform ui = Kit.UIRoot();
				Kit.SceneButton(ui, "Back", "GamesMenu", true);
			});
		}
	}
}
