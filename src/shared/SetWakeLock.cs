/*
 * Applied once when the component loads: with stayAwake set the device never sleeps while the app
 * runs, otherwise sleep follows the system setting.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	/// <summary>
	/// Sets whether the device should sleep or not while the application is running, depending on
	/// the stayAwake flag.
	/// </summary>
	public sealed class SetWakeLock : MonoBehaviour
	{
        [SerializeField]
        private bool stayAwake;
		
		
		
		#region Awake

        /// <summary>
        /// Awake this instance.
        /// </summary>
		private void Awake()
		{
            Screen.sleepTimeout = stayAwake ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;
		}

		#endregion
		
	}
}
