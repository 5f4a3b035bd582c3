namespace com.galdeno.santaquest.shared
{
	/// <summary>
	/// The audio channels whose mute and volume are kept in Preferences.
	/// </summary>
	public enum AudioType
	{
		Music,
		SoundEffect,
		Voice
	}
}
