/*
 * Plays background music at the saved music volume and keeps it in step with the setting, while
 * each click sound takes the effects volume at the moment it plays.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public AudioSource backgroundMusic;
    public AudioSource click;

    void Start() {
        backgroundMusic.volume = ProfileManager.settings.musicVolume;
        backgroundMusic.Play();
    }

    /// <summary>
    /// The volume is checked every frame, so a change to musicVolume made anywhere takes effect on
    /// the next frame.
    /// </summary>
    void Update() {
        if (backgroundMusic.volume != ProfileManager.settings.musicVolume) {
            backgroundMusic.volume = ProfileManager.settings.musicVolume;
        }
    }

    public void playClick() {
        click.volume = ProfileManager.settings.sfxVolume;
        click.Play();
    }
}
