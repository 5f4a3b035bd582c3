/*
 * A TiledGameItem subtype that adds no members of its own.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared {

	public sealed class TiledGameTouchable : TiledGameItem {
	}
}
