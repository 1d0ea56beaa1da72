/*
 * Creates the four saved settings, each from its own storage key and a starting value: music,
 * effects and sensitivity get 1, and touch control gets false.
 */
#region Unity utils

using UnityEngine;
#endregion

public class Settings
{
	public FloatProfileData musicVolume;
	public FloatProfileData sfxVolume;
	public FloatProfileData sensitivity;
	public BoolProfileData touchControl;

	public Settings() {
		musicVolume = new FloatProfileData("music_volume", 1);
		sfxVolume = new FloatProfileData("sfx_volume", 1);
		sensitivity = new FloatProfileData("sensitivity", 1);
		touchControl = new BoolProfileData("touch_control", false);
	}
}
