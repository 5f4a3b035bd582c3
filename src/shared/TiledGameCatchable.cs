using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	/// <summary>
	/// A TiledGameCatchable is an item that is catchable or avoidable within a TiledGame.
	/// </summary>
	public sealed class TiledGameCatchable : TiledGameItem
	{
	}
}
