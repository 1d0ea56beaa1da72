/*
 * Drives the in-game menus: pause and resume, the settings sliders and control choice, the
 * end-game score count-up, the save-me and offer purchases, and scene changes. Settings are read
 * from ProfileManager in Start and written back with saveAll before the pause state flips or a
 * scene loads. Time.timeScale doubles as the pause state, with 0 meaning paused. The resume, exit,
 * restart, save-me and free-coin paths set it back to 1. Buttons reach the shared GUI objects and
 * the car through GameController.Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiController : MonoBehaviour {

    #region External objs
    public GameObject pauseGUI;
    public UILabel endScore, endBestScore, endCoin, endKill;
    public UISlider sliderMusicVolume, sliderSfxVolume, sliderSensitivity;
    /// <summary>
    /// The selected control button is shown white and the other black. That color is also the
    /// stored choice, because showAds saves touchControl as whether touchControl is white.
    /// </summary>
    public UIButton touchControl, tiltControl;
    #endregion
    #region PrivateFields
    /// <summary>
    /// startCount, cnt and indexCount drive the end-game count-up in Update. indexCount 0 counts
    /// the score, 1 shows the best score, 2 counts kills and 3 counts coins, and then counting
    /// stops.
    /// </summary>
    bool startCount = false;
    float timer = 0f;
    int cnt = 0, indexCount = 0;
    static Dictionary<string, int> cn;
    #endregion
    
    #region Unity Behaviour
    private void Start() {
        sliderMusicVolume.value = ProfileManager.settings.musicVolume;
        sliderSfxVolume.value = ProfileManager.settings.sfxVolume;
        sliderSensitivity.value = ProfileManager.settings.sensitivity;
        if (ProfileManager.settings.touchControl) {
            tiltControl.defaultColor = Color.black;
            touchControl.defaultColor = Color.white;
        }
        else {
            tiltControl.defaultColor = Color.white;
            touchControl.defaultColor = Color.black;
        }
    }
    /// <summary>
    /// Escape-key pause toggle. The ad is shown only when pausing, and the half-second wait counts
    /// real time, so it also ends while timeScale is 0.
    /// </summary>
    IEnumerator showAds() {
        if (Time.timeScale > 0f) {
            AdsManager.showInterestialAd("gamepause");
        }
        float waitEnd = Time.realtimeSinceStartup + .5f;
        while (Time.realtimeSinceStartup < waitEnd) {
            yield return null;
        }
        // Settings are saved before the pause flips, including the control choice read back from
        // the button color.
        ProfileManager.settings.musicVolume.setValue(sliderMusicVolume.value);
        ProfileManager.settings.sfxVolume.setValue(sliderSfxVolume.value);
        ProfileManager.settings.sensitivity.setValue(sliderSensitivity.value);
        ProfileManager.settings.touchControl.setValue(touchControl.defaultColor == Color.white);
        ProfileManager.saveAll();
        GameController.Instance.PlaySfxSound(GameController.SfxSoundType.click);
        // Flips pause, so 1 becomes 0 and 0 becomes 1, and the two GUI panels follow the new
        // value.
        Time.timeScale = Time.timeScale > 0f ? 0 : 1;
        GameController.Instance.gamePlayGUI.SetActive(Time.timeScale > 0f);
        pauseGUI.SetActive(Time.timeScale <= 0f);
    }
    private void Update() {
        // Escape is ignored during the start scene and after the car's HP reaches 0.
        if (Input.GetKeyUp(KeyCode.Escape) && !CameraFollow.flagStartScene && CarStats.HP.Value > 0) {
            
            StartCoroutine(showAds());
        }
        if (startCount) {
            timer += Time.deltaTime;
            // With a positive frame time this passes every frame, so the count advances once per
            // frame.
            if (timer > 0.001f) {
                if (indexCount == 0) {
                    // For a score of 25 at 60 fps, the label shows 0, 10 and 20. cnt then reaches
                    // 30, and the else branch writes the exact 25 and moves to the next stage. A
                    // score of 0 shows 0 once.
                    if (cnt <= CarStats.totalScore.Value) {
                        endScore.text = string.Format("{0} M", cnt);
                        // Step per frame is 600 per second of the frame's time, at least 1: 60 fps
                        // gives 10 and 30 fps gives 20.
                        cnt += Mathf.Max(1, Mathf.RoundToInt(600f * Time.deltaTime));
                    }
                    else {
                        indexCount++;
                        cnt = 0;
                        endScore.text = string.Format("{0} M", CarStats.totalScore.Value);
                    }
                }
                else if (indexCount == 1) {                    
                    // The best score is written in one frame, without counting.
                    endBestScore.text = CarStats.bestScore.Value.ToString();
                    indexCount++;
                    cnt = 0;
                }
                else if (indexCount == 2) {
                    if (cnt <= CarStats.totalKillZombie.Value) {
                        endKill.text = cnt.ToString();
                        cnt += Mathf.Max(1, Mathf.RoundToInt(600f * Time.deltaTime));
                    }
                    else {
                        indexCount++;
                        cnt = 0;
                        // Only the label gets the (x2) mark; the kill count itself is not changed
                        // here.
                        if (GameData.isDoubleReward) {
                            endKill.text = CarStats.totalKillZombie.Value.ToString() + "(x2)";
                        }
                        else {
                            endKill.text = CarStats.totalKillZombie.Value.ToString();
                        }
                    }
                }
                else if (indexCount == 3) {
                    if (cnt <= CarStats.totalCoin.Value) {
                        endCoin.text = cnt.ToString();
                        cnt += Mathf.Max(1, Mathf.RoundToInt(600f * Time.deltaTime));
                    }
                    else {
                        indexCount++;
                        cnt = 0;
                        endCoin.text = CarStats.totalCoin.Value.ToString();
                        // Clearing startCount ends the sequence, leaving indexCount at 4 and cnt
                        // at 0.
                        startCount = false;
                    }
                }
                timer = 0f;
            }                                 
        }
    }

    /// <summary>
    /// The double-reward and head-start flags are cleared when this GUI is destroyed.
    /// </summary>
    private void OnDestroy() {
        GameData.isDoubleReward = false;
        GameData.isHeadStartEnable = false;
    }
    #endregion
    #region Event GUI
    /// <summary>
    /// Pauses at once, without the half-second wait of showAds and without saving settings.
    /// </summary>
    public void ButtonPauseClicked() {
        GameController.Instance.PlaySfxSound(GameController.SfxSoundType.click);
        Time.timeScale = 0.0f;
        GameController.Instance.gamePlayGUI.SetActive(false);
        pauseGUI.SetActive(true);

        AdsManager.showInterestialAd("gamepause");
    }
    /// <summary>
    /// Saves the profile and goes to the Shop scene. Unlike ExitGamePlay, it leaves timeScale and
    /// the slider settings as they are.
    /// </summary>
    public void ButtonRetryClick() {
        GameData.isDoubleReward = false;
        GameController.Instance.PlaySfxSound(GameController.SfxSoundType.click);
        ProfileManager.saveAll();
        AutoFade.LoadLevel("Shop");
    }
    /// <summary>
    /// Saves the slider values, then restores timeScale before loading. timeScale is global and
    /// would otherwise stay 0 in the next scene.
    /// </summary>
    public void ExitGamePlay() {
        GameController.Instance.PlaySfxSound(GameController.SfxSoundType.click);
        ProfileManager.settings.musicVolume.setValue(sliderMusicVolume.value);
        ProfileManager.settings.sfxVolume.setValue(sliderSfxVolume.value);
        ProfileManager.settings.sensitivity.setValue(sliderSensitivity.value);
        ProfileManager.saveAll();
        Time.timeScale = 1.0f;
        AutoFade.LoadLevel("Shop");
    }
    /// <summary>
    /// Reloads the current scene, saving and unpausing the same way ExitGamePlay does.
    /// </summary>
    public void RestartGamePlay() {
        GameController.Instance.PlaySfxSound(GameController.SfxSoundType.click);
        ProfileManager.settings.musicVolume.setValue(sliderMusicVolume.value);
        ProfileManager.settings.sfxVolume.setValue(sliderSfxVolume.value);
        ProfileManager.settings.sensitivity.setValue(sliderSensitivity.value);
        ProfileManager.saveAll();
        Time.timeScale = 1.0f;
        AutoFade.LoadLevel(Application.loadedLevelName);        
    }
    /// <summary>
    /// Saves the same settings as ExitGamePlay, then unpauses in place and swaps the pause panel
    /// for the gameplay panel.
    /// </summary>
    public void ResumetGamePlay() {
        GameController.Instance.PlaySfxSound(GameController.SfxSoundType.click);
        ProfileManager.settings.musicVolume.setValue(sliderMusicVolume.value);
        ProfileManager.settings.sfxVolume.setValue(sliderSfxVolume.value);
        ProfileManager.settings.sensitivity.setValue(sliderSensitivity.value);
        ProfileManager.saveAll();
        Time.timeScale = 1.0f;
        GameController.Instance.gamePlayGUI.SetActive(true);
        pauseGUI.SetActive(false);
    }
    
    /// <summary>
    /// Shows an ad and starts the count-up, which then runs in Update.
    /// </summary>
    public void StartCountScoreEndGame() {
        AdsManager.showInterestialAd("gamegift");
        GameController.Instance.PlaySfxSound(GameController.SfxSoundType.click);        
        startCount = true;
    }
    /// <summary>
    /// The missile sound plays even when FireMissile finds no missile to fire.
    /// </summary>
    public void RocketFired() {
        GameController.Instance.PlaySfxSound(GameController.SfxSoundType.fireMissile);
        GameController.Instance.FireMissile();
    }
    /// <summary>
    /// Setting the colors matters, because showAds later reads them back as the saved choice.
    /// </summary>
    public void ChangeControlToTouch() {
        tiltControl.defaultColor = Color.black;
        touchControl.defaultColor = Color.white;
        ProfileManager.settings.touchControl.setValue(true);
    }
    public void ChangeControlToTilt() {
        tiltControl.defaultColor = Color.white;
        touchControl.defaultColor = Color.black;
        ProfileManager.settings.touchControl.setValue(false);
    }
    public void SaveMeCoinClick() {
        // The price grows with each use: with saveMeCount at 2 it costs 200 coins, and the next
        // time 300. Having too few coins does nothing. On purchase the save-me panel closes, the
        // car is reset, HP is refilled to max, the profile is saved and play resumes.
        if (ProfileManager.userProfile.coin >= CarStats.saveMeCount * 100) {
            ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin - CarStats.saveMeCount * 100);
            GameController.Instance.saveMeProgress.fillAmount = 1f;
            GameController.Instance.saveMeGUI.SetActive(false);
            GameController.Instance.gamePlayGUI.SetActive(true);
            GameController.selectedCarTransfrom.GetComponent<CarMovement>().ResetAterSaveMe();            
            CarStats.saveMeCount++;
            CarStats.HP.Value = CarStats.maxHP.Value;            
            ProfileManager.saveAll();
            Time.timeScale = 1f;
        }        
    }
    public void SaveMeFreeClick() {
        Debug.Log("Save me free Click");
    }
    public void Share() {
        Debug.Log("Share");
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID");
    }
    public void GetFreeCoin() {
        Debug.Log("Get Free Coin");
        // timeScale is restored first so the FreeCoin scene does not start paused.
        Time.timeScale = 1f;
        AutoFade.LoadLevel("FreeCoin");
    }
    public void BuyItemFromOffer() {
        // Fewer than 100 coins sends the player to the Payment scene. Otherwise 100 coins buy the
        // offered item, chosen by its sprite name.
        if (ProfileManager.userProfile.coin < 100) {
            ProfileManager.saveAll();
            AutoFade.LoadLevel("Payment");
        }
        else {
            ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin - 100);
            switch (GameController.Instance.recommendSprite.spriteName) {
                // Each case adds one of the offered item and shows the new stock in
                // offerCountItem.
                case "Re_Headstart": {
                        ProfileManager.userProfile.numberHeadStart.setValue(ProfileManager.userProfile.numberHeadStart + 1);
                        GameController.Instance.offerCountItem.text = ProfileManager.userProfile.numberHeadStart.ToString();
                        break;
                    }
                case "Re_HP": {
                        ProfileManager.userProfile.numberHealthPotion.setValue(ProfileManager.userProfile.numberHealthPotion + 1);
                        GameController.Instance.offerCountItem.text = ProfileManager.userProfile.numberHealthPotion.ToString();
                        break;
                    }
                case "Re_Missile": {
                        ProfileManager.userProfile.numberMissileBox.setValue(ProfileManager.userProfile.numberMissileBox + 1);
                        GameController.Instance.offerCountItem.text = ProfileManager.userProfile.numberMissileBox.ToString();
                        break;
                    }
                case "Re_X2": {
                        ProfileManager.userProfile.numberDoubleReward.setValue(ProfileManager.userProfile.numberDoubleReward + 1);
                        GameController.Instance.offerCountItem.text = ProfileManager.userProfile.numberDoubleReward.ToString();
                        break;
                    }
            }
            ProfileManager.saveAll();
        }
        
    }
    #endregion
}
