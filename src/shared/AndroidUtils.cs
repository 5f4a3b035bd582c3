/*
 * Reaches Android through JNI to share image files and to remove them from the media store. The
 * current activity, the images content URI and the content resolver are each looked up on first
 * use and cached in static fields. In the editor these getters return null, and deleteContent and
 * shareImage return before reaching Java. shareImage inserts the file into the media store through
 * createImageUri, wraps the returned URI in a SEND intent and opens a chooser. deleteContent
 * removes both the file and its media store row.
 */
using System;
using System.IO;
using UnityEngine;

namespace com.galdeno.santaquest.shared
{

public static class AndroidUtils
{
	private static AndroidJavaObject _activity = null;
	private static AndroidJavaObject _EXTERNAL_CONTENT_URI;
	private static AndroidJavaObject _contentResolver;

	/// <summary>
	/// Cached after the first lookup on device; contentResolver reads this getter, so it must
	/// resolve first.
	/// </summary>
	private static AndroidJavaObject activity {
		get {
			if (Application.isEditor) {
				return null;
			}
			if (_activity == null) {
				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				_activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			}
			return _activity;
		}
	}

	private static AndroidJavaObject EXTERNAL_CONTENT_URI {
		get {
			if (Application.isEditor) {
				return null;
			}
			if (_EXTERNAL_CONTENT_URI == null) {
				AndroidJavaClass mediaStoreImagesMedia = new AndroidJavaClass("android.provider.MediaStore$Images$Media");
				_EXTERNAL_CONTENT_URI = mediaStoreImagesMedia.GetStatic<AndroidJavaObject>("EXTERNAL_CONTENT_URI");
			}
			return _EXTERNAL_CONTENT_URI;
		}
	}

	private static AndroidJavaObject contentResolver {
		get {
			if (Application.isEditor) {
				return null;
			}
			if (_contentResolver == null) {
				_contentResolver = activity.Call<AndroidJavaObject>("getContentResolver");
			}
			return _contentResolver;
		}
	}

	public static string getFilename(string url) {
		Uri uri = new Uri(url);
		string filename = Path.GetFileName(uri.LocalPath);
		return filename;
	}

	public static void deleteContent(string url) {
		Debug.Log("AndroidUtils.deleteContent(\"" + url + "\")");
		// Any error from deleting the file is ignored, so the media store row is still removed
		// below.
		try {
			File.Delete(url);
		} catch {
		}
		if (Application.isEditor) {
			return;
		}
		// Deletes the rows whose _data column equals the given path, the same column that
		// createImageUri fills.
		contentResolver.Call<int>("delete", new object[] { EXTERNAL_CONTENT_URI, "_data=?", new string[] { url } });
	}

	public static void shareImage(string imageURL, string subject, string text, string mimeType = "image/png", string chooserTitle = "Share photo via") {
		Debug.Log("AndroidUtils.shareImage(\"" + imageURL + "\")");
		if (Application.isEditor) {
			return;
		}
		AndroidJavaObject uriObject_picture = createImageUri(imageURL, mimeType);

		AndroidJavaObject intentObject_send = new AndroidJavaObject("android.content.Intent", new object[] { "android.intent.action.SEND" });
		intentObject_send.Call<AndroidJavaObject>("setType", mimeType);
		intentObject_send.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", uriObject_picture);
		intentObject_send.Call<AndroidJavaObject>("putExtra", "android.intent.extra.SUBJECT", subject);
		intentObject_send.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", text);
		startChooser(intentObject_send, chooserTitle);
	}

	/// <summary>
	/// Only usable on device: it calls into Java with no editor check.
	/// </summary>
	public static AndroidJavaObject createUri(string url) {
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", url);
		return uriObject;
	}

	/// <summary>
	/// Each call inserts a new media store row, so sharing the same path twice inserts it twice.
	/// There is no editor check here; shareImage returns in the editor before calling it.
	/// </summary>
	public static AndroidJavaObject createImageUri(string imageURL, string mimeType = "image/png") {
		AndroidJavaObject contentValuesObject = new AndroidJavaObject("android.content.ContentValues");
		contentValuesObject.Call("put", "_data", imageURL);
		contentValuesObject.Call("put", "mime_type", mimeType);

		AndroidJavaObject uriObject = contentResolver.Call<AndroidJavaObject>("insert", EXTERNAL_CONTENT_URI, contentValuesObject);
		return uriObject;
	}

	public static void startActivity(AndroidJavaObject intent) {
		activity.Call("startActivity", intent);
	}

	/// <summary>
	/// The intent is wrapped in a chooser so the user picks the target app, with chooserTitle as
	/// the prompt.
	/// </summary>
	public static void startChooser(AndroidJavaObject intent, string chooserTitle) {
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject chooserIntentObject = intentClass.CallStatic<AndroidJavaObject>("createChooser", intent, chooserTitle);
		activity.Call("startActivity", chooserIntentObject);
	}

}
}
