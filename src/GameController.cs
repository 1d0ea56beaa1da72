/*
 * Sets up a gameplay scene and acts as its shared hub for sound and weapons. Awake registers the
 * single Instance, rolls night mode, applies saved volumes, and keeps only the chosen car and
 * armor, destroying the rest. Other scripts then reach the car through the static
 * selectedCarTransfrom. LateUpdate follows volume changes written to ProfileManager.settings,
 * PlaySfxSound rate-limits effects through one AudioSource, and the missile and explosion methods
 * spawn pooled objects. OnDestroy clears the night flag and the Instance.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class GameController : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy. GuiController, GunController, HomingMissile
    /// and NightVision all call through it.
    /// </summary>
    public static GameController Instance { get; private set; }
    public GameObject saveMeGUI, gamePlayGUI, gameoverGUI, mainCamera, deathCamera;
    public UISprite saveMeProgress;

    #region UI
    public UISprite recommendSprite;
    public UILabel savePrice, recommendName, recommendDescription, offerCountItem;
    #endregion
    #region PrivateFields
    [SerializeField]
    private GameObject nightvision;
    [SerializeField]
    private Transform[] carsTransform;
    [SerializeField]
    private AudioSource sfxSound;
    [SerializeField]
    private AudioSource backgroundMusic;
    [SerializeField]
    private AudioClip clickSound;
    [SerializeField]
    private AudioClip carSound;
    [SerializeField]
    private AudioClip missileSound;
    [SerializeField]
    private AudioClip coinSound;
    [SerializeField]
    private AudioClip crashSound;
    [SerializeField]
    private AudioClip collisionSound;
    [SerializeField]
    private AudioClip machineGunSound;
    [SerializeField]
    private AudioClip explosionSound;
    [SerializeField]
    private PoolingObjects bloodImpact;
    [SerializeField]
    private PoolingObjects missilePool;
    [SerializeField]
    private PoolingObjects explosionPool;
    [SerializeField]
    private Light directionLight;
    #endregion
    #region PublicFields
    /// <summary>
    /// Static so other scripts can reach the active car. GuiController reads its CarMovement, and
    /// FireMissile and SetActiveGameobjectOfCarOnNightMode work from it. It is set in Awake.
    /// </summary>
    public static Transform selectedCarTransfrom;
    #endregion
    
    /// <summary>
    /// Real time of the last rate-limited effect. PlaySfxSound drops other effects that come within
    /// 0.05 s of it.
    /// </summary>
    private float lastPlayOneShotSfx = 0f;
    #region PublicEnums

    public enum SfxSoundType {
        click = 0,
        fireMissile = 1,
        coin = 2,
        crash = 3,
        collision = 4,
        gun = 5,
        explosion = 6
    }

    #endregion
    #region UnityBehaviour

    private void Awake() {
        if (Instance == null) {
            Instance = this;
        }
        else {
            Destroy(this);            
        }

        // Night mode is rolled only when a map other than the default MAP value is selected.
        // Range(0, 100) on ints gives 0 to 99, so 25 of the 100 values pass, a 25% chance.
        if (MenuData.selected_map != default(MenuData.MAP)) {
            GameData.isNightMode = UnityEngine.Random.Range(0, 100) < 25;
            if (GameData.isNightMode) {
                // Activating nightvision runs NightVision.OnEnable, which starts the fade into
                // night mode.
                nightvision.SetActive(GameData.isNightMode);
                if (directionLight) {
                    directionLight.cookie = null;
                }
            }
        }
        else {
            GameData.isNightMode = false;
            nightvision.SetActive(false);
        }

        backgroundMusic.volume = ProfileManager.settings.musicVolume;
        sfxSound.volume = ProfileManager.settings.sfxVolume;
        // The car enum value is used as an index into carsTransform. For example, Car3 (2) keeps
        // the third car and destroys every other one.
        int selectedCarIndex = (int) GameData.car;
        for (int i = 0; i < carsTransform.Length; i++) {
            if (i == selectedCarIndex) {
                selectedCarTransfrom = carsTransform[i];
                selectedCarTransfrom.gameObject.SetActive(true);
                // FindChild takes a path, so this reaches the Armor node under CarBody.
                Transform armors = selectedCarTransfrom.FindChild("CarBody/Armor");
                // With ArmorType.None (-1) no child matches, so every armor child is destroyed and
                // mayCua is left unset. Destroy is deferred to the end of the frame, so childCount
                // and the index j stay valid while the loop destroys children.
                int selectedArmorIndex = (int) GameData.armor;
                for (int j = 0; j < armors.childCount; j++) {
                    if (j == selectedArmorIndex) {
                        Transform playingArmor = armors.GetChild(j);
                        playingArmor.gameObject.SetActive(true);
                        selectedCarTransfrom.GetComponent<CarDead>().mayCua = playingArmor.GetComponent<Animator>();
                    }
                    else {
                        Destroy(armors.GetChild(j).gameObject);
                    }
                }
            }
            else {
                Destroy(carsTransform[i].gameObject);
            }
        }                
        AdsManager.showBanner();
    }

    /// <summary>
    /// Runs every frame so volume changes written to the settings take effect at once. Music is
    /// stopped at zero volume and restarted if the volume later rises above zero.
    /// </summary>
    private void LateUpdate() {
        if (backgroundMusic.volume != ProfileManager.settings.musicVolume) {
            backgroundMusic.volume = ProfileManager.settings.musicVolume;
            if (backgroundMusic.volume == 0f) {
                backgroundMusic.Stop();
            }
            else {
                if (!backgroundMusic.isPlaying) {
                    backgroundMusic.Play();
                }
            }
        }

        if (sfxSound.volume != ProfileManager.settings.sfxVolume) {
            sfxSound.volume = ProfileManager.settings.sfxVolume;
        }
    }

    /// <summary>
    /// Instance is cleared only if it still points here, so a destroyed duplicate cannot clear the
    /// live one.
    /// </summary>
    private void OnDestroy() {
        GameData.isNightMode = false;
        if (Instance == this) {
            Instance = null;
        }
    }

    #endregion
    #region GameBehaviour
    /// <summary>
    /// Explosion is handled first: it cuts off whatever the source is playing and skips both the HP
    /// check and the rate limit. Other effects are silent once HP is 0 or less. They are also
    /// dropped, not queued, when they come within 0.05 s of real time after the last one; for
    /// example, a gun call 0.03 s after a coin sound is lost.
    /// </summary>
    public void PlaySfxSound(SfxSoundType sfx) {
        if (sfx == SfxSoundType.explosion) {
            sfxSound.Stop();
            sfxSound.PlayOneShot(explosionSound);
            return;
        }
        if (CarStats.HP.Value <= 0) {
            return;
        }
        if (Time.realtimeSinceStartup - lastPlayOneShotSfx > .05f) {
            lastPlayOneShotSfx = Time.realtimeSinceStartup;
        }
        else {
            return;
        }
        switch (sfx) {
            case SfxSoundType.click:
                sfxSound.PlayOneShot(clickSound);
                break;
            case SfxSoundType.fireMissile:
                sfxSound.PlayOneShot(missileSound);
                break;
            case SfxSoundType.coin:
                sfxSound.PlayOneShot(coinSound);
                break;
            case SfxSoundType.collision:
                sfxSound.PlayOneShot(collisionSound);
                break;
            case SfxSoundType.crash:
                sfxSound.PlayOneShot(crashSound);
                break;
            case SfxSoundType.gun:
                sfxSound.PlayOneShot(machineGunSound);
                break;
        }
    }

    /// <summary>
    /// Spawns one explosion at position, then handles each collider by tag. Colliders with other
    /// tags are ignored.
    /// </summary>
    public void BombExplosionBlowAll(Collider[] hits, Vector3 position) {
        explosionPool.Spawn(position);
        for (int i = 0; i < hits.Length; i++) {
            // Zombies get a blood effect one unit above them, then are moved 2000 units along x
            // and deactivated.
            if (hits[i].gameObject.tag == "ZombieWalk") {
                Vector3 temp = hits[i].transform.position;
                bloodImpact.Spawn(temp + Vector3.up);
                temp.x += 2000;
                hits[i].transform.position = temp;
                hits[i].gameObject.SetActive(false);
            }
            else if (hits[i].gameObject.tag == "Obs") {
                // The explosion origin sits 1 unit below the obstacle, 3 units behind it on z, and
                // 1 to 3 units to a random side. The push of 500 (radius 50, upward modifier 20)
                // therefore throws the obstacle up, forward along z, and away from that side.
                hits[i].rigidbody.AddExplosionForce(500f, hits[i].transform.position + new Vector3(UnityEngine.Random.Range(1f, 3f) * Mathf.Sign(UnityEngine.Random.value - .5f), -1f, -3f), 50f, 20f);
            }
        }
    }
    /// <summary>
    /// Fires only when missiles are left and a missile type is chosen. The missile appears 4 units
    /// ahead of the car along world z, and one missile is used. RocketFired plays the missile sound
    /// before calling this, whether or not a missile is fired.
    /// </summary>
    public void FireMissile() {
        if (CarStats.missile.Value > 0 && GameData.missile != GameData.MissileType.None) {
            missilePool.Spawn(selectedCarTransfrom.position + Vector3.forward * 4f);
            CarStats.missile.Value--;
        }
    }

    /// <summary>
    /// Shows or hides the car's CarBody/CarSmoke child. NightVision hides it when night mode takes
    /// hold.
    /// </summary>
    public void SetActiveGameobjectOfCarOnNightMode(bool isActive) {
        Transform smoke = selectedCarTransfrom.FindChild("CarBody/CarSmoke");
        smoke.gameObject.SetActive(isActive);
    }
    #endregion
}
