/*
 * Edits the saved settings. The three sliders are copied into the profile only by applyOption, so
 * cancelOption discards slider changes. The tilt/touch choice is written as soon as it is tapped,
 * so cancelling does not undo it.
 */
using UnityEngine;

public class OptionPanel : BaseShopPanel {
    public UISlider soundVolume;
    public UISlider musicVolume;
    public UISlider sensitivity;
    public UIButton touchToSteer;

    /// <summary>
    /// Index 0 marks tilt and index 1 marks touch; exactly one of the two is shown at a time.
    /// </summary>
    public UISprite[] selectedSprite;

    public void init() {
        soundVolume.value = ProfileManager.settings.sfxVolume;
        musicVolume.value = ProfileManager.settings.musicVolume;
        sensitivity.value = ProfileManager.settings.sensitivity;
        if (ProfileManager.settings.touchControl)
        {
            selectedSprite[1].gameObject.SetActive(true);
            selectedSprite[0].gameObject.SetActive(false);
        }
        else
        {
            selectedSprite[0].gameObject.SetActive(true);
            selectedSprite[1].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the slider values as they are, then returns to the previous screen through the shared
    /// menu.
    /// </summary>
    public void applyOption() {
        menu.soundManager.playClick();
        ProfileManager.settings.sfxVolume.setValue(soundVolume.value);
        ProfileManager.settings.musicVolume.setValue(musicVolume.value);
        ProfileManager.settings.sensitivity.setValue(sensitivity.value);
        menu.back();
    }

    public void cancelOption() {
        menu.soundManager.playClick();
        menu.back();
    }

    public void feedback() {
        menu.soundManager.playClick();
        showFeedBack();
    }

    public void chooseTilt() {
        ProfileManager.settings.touchControl.setValue(false);
        selectedSprite[0].gameObject.SetActive(true);
        selectedSprite[1].gameObject.SetActive(false);
    }

    public void chooseTouch() {
        ProfileManager.settings.touchControl.setValue(true);
        selectedSprite[1].gameObject.SetActive(true);
        selectedSprite[0].gameObject.SetActive(false);
    }
}
