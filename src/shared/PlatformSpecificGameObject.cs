/*
 * Destroys its own GameObject in Awake unless the app is running on the configured platform.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	public class PlatformSpecificGameObject : MonoBehaviour
	{
		[SerializeField]
		private RuntimePlatform platform;

		private void Awake()
		{
			if (Application.platform != platform)
			{
				Destroy(gameObject);
			}
		}
	}
}
