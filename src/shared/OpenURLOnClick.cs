/*
 * Opens the configured url with Application.OpenURL when clicked through NGUI.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	public sealed class OpenURLOnClick : MonoBehaviour
	{
		public string url;

		public void OnNGUIClick()
		{
			Application.OpenURL(url);
		}
	}
}
