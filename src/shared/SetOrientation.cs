/*
 * Locks the screen to one serialized orientation, landscape right by default, and applies it again
 * whenever the application regains focus or resumes from pause.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	/// <summary>
	/// SetOrientation sets Screen.orientation to the value specified.
	/// </summary>
	public sealed class SetOrientation : MonoBehaviour
	{
		/// <summary>
		/// The value is read on every reapplication, so a change made at runtime takes effect on
		/// the next focus or resume.
		/// </summary>
		[SerializeField]
        private ScreenOrientation orientation = ScreenOrientation.LandscapeRight;
		
		
		
		#region Awake

        /// <summary>
        /// Awake this instance.
        /// </summary>
		private void Awake()
		{
            Screen.orientation = orientation;
		}

		#endregion



		#region Application focus/pause

        /// <summary>
        /// Raises the application focus event.
        /// </summary>
        /// <param name="focused"><c>true</c> if focused; otherwise, <c>false</c>.</param>
		private void OnApplicationFocus(bool focused)
		{
			if(focused) {
				Screen.orientation = orientation;
			}
		}

        /// <summary>
        /// Raises the application pause event.
        /// </summary>
        /// <param name="paused"><c>true</c> if paused; otherwise, <c>false</c>.</param>
		private void OnApplicationPause(bool paused)
		{
			if(!paused) {
				Screen.orientation = orientation;
			}
		}
		
		#endregion
		
	}
}
