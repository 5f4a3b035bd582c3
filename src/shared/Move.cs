using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	/// <summary>
	/// Moves its transform at a constant velocity in world units per scaled second.
	/// </summary>
	public sealed class Move : MonoBehaviour
	{
		public Vector3 velocity;

		private void Update()
		{
			transform.position += velocity * Time.deltaTime;
		}
	}
}
