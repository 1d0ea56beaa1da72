using UnityEngine;

/// <summary>
/// Scene change used by every menu; the level is loaded without a fade.
/// </summary>
public class AutoFade {
	public static void LoadLevel(string levelName) {
		Application.LoadLevel(levelName);
	}
}
