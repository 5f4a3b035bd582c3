/*
 * Quits the application when Escape, which Unity reports for the Android back button, is released.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	public sealed class QuitOnAndroidBack : MonoBehaviour
	{
		private void Update()
		{
			if (Input.GetKeyUp(KeyCode.Escape)) Application.Quit();
		}
	}
}
