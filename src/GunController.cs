/*
 * Aims and fires the car's gun at nearby zombies each frame. LateUpdate either searches for a
 * target or, when it holds one, turns the gun toward it, plays muzzle flashes and sound, spends
 * ammo and runs a kill timer. When the timer runs out, the zombie is moved away and blood is
 * spawned. Pausing or CarMovement.isPulled hides the effects. Running out of ammo or HP disables
 * the component, and OnDisable hides the effects too.
 */
using UnityEngine;

public class GunController : ExtendBehaviour {

    #region External Objs
    public Transform[] muzzleFlashs;
    public Transform gun;
    public Transform blood;
    public PoolingObjects bloodSplater;
    public GameObject particleBullet;
    public LayerMask layers;
    #endregion
    #region PrivateFields
    Transform target;
    Transform rootTransform;
    Vector3 temp = Vector3.zero;
    float timerKill = 0f;
    float timerSubAmmo = 0f;
    float dameKill = 0f;
    float speedSubAmmo = 0f;
    float timePlaySoundGun = 0f;
    float dameBonus = 0f;
    #endregion

    #region Unity Behaviour
    public override void Awake() {
        base.Awake();
    }
    void Start() {
        // Base angles of the first flash. Only z is randomized later, so x and y keep the values
        // read here.
        temp = muzzleFlashs[0].localEulerAngles;
        speedSubAmmo = 0.05f;
        // The bonus shortens kill time by 0.0625 s per gun level. Machine4 (7) gives 0.4375, so a
        // normal zombie takes 0.3125 s and a Giant 1.5625 s. GunType.None (-1) lengthens these to
        // 0.8125 s and 2.0625 s.
        dameBonus = (int)GameData.gun * 0.0625f;
        rootTransform = transform.root;
    }
    void LateUpdate() {
        if (!((Time.timeScale != 0f) && !CarMovement.isPulled)) {
            if (particleBullet.activeSelf) {
                particleBullet.SetActive(false);
                for (int i = 0; i < muzzleFlashs.Length; i++) {
                    muzzleFlashs[i].gameObject.SetActive(false);
                }
            }
            return;
        }
        if (CarStats.ammo.Value <= 0 || CarStats.HP.Value <= 0) {
            enabled = false;
            return;
        }
        // 625 is 25 squared: a target farther than 25 units is dropped. Of the zombies within the
        // search radius of 28, the first within 25 units and 65° of the car's forward direction
        // is taken.
        if (target == null || (target.position - rootTransform.position).sqrMagnitude > 625f) {
            if (particleBullet.activeSelf) {
                particleBullet.SetActive(false);
                for (int i = 0; i < muzzleFlashs.Length; i++) {
                    muzzleFlashs[i].gameObject.SetActive(false);
                }
            }
            Collider[] hits = Physics.OverlapSphere(rootTransform.position, 28f, layers.value);
            for (int i = 0; i < hits.Length; i++) {
                Vector3 dir = hits[i].transform.position - rootTransform.position;
                if (dir.sqrMagnitude > 625f || Vector3.Angle(rootTransform.forward, dir) > 65f) {
                    continue;
                }
                target = hits[i].transform;
                timerKill = 0f;
                // dameKill is the seconds of fire needed to kill this target; names containing
                // Giant take longer.
                dameKill = (hits[i].name.Contains("Giant")) ? (2f - dameBonus) : (0.75f - dameBonus);
                break;
            }
        }
        else {
            Vector3 dir = target.position - rootTransform.position;
            float zAngle = Vector3.Angle(rootTransform.forward, dir);
            // A target that leaves the 65° cone is dropped, and a new search runs next frame.
            if (zAngle > 65f) {
                target = null;
                return;
            }
            if (!particleBullet.activeSelf) {
                particleBullet.SetActive(true);
                for (int i = 0; i < muzzleFlashs.Length; i++) {
                    muzzleFlashs[i].gameObject.SetActive(true);
                }
            }
            Vector3 scale = Vector3.one * Random.Range(0.6f, 1.4f);
            temp.z = Random.Range(0f, 90f);
            for (int i = 0; i < muzzleFlashs.Length; i++) {
                muzzleFlashs[i].localScale = scale;
                muzzleFlashs[i].localEulerAngles = temp;
            }
            Vector3 targetPosition = target.position;
            // Using the gun's own height keeps the turn horizontal.
            targetPosition.y = gun.position.y;
            gun.LookAt(targetPosition);            
            timerKill += Time.deltaTime;
            timerSubAmmo += Time.deltaTime;
            timePlaySoundGun += Time.deltaTime;
            // PlaySfxSound also drops a gun sound that comes within 0.05 s of another effect.
            if (timePlaySoundGun > 0.1f) {
                GameController.Instance.PlaySfxSound(GameController.SfxSoundType.gun);
                timePlaySoundGun = 0f;
            }
            // Ammo drops at most once per frame, after more than 0.05 s has built up. At 60 fps
            // that takes 4 frames, about 15 rounds a second.
            if (timerSubAmmo > speedSubAmmo && CarStats.ammo.Value > 0) {
                CarStats.ammo.Value--;
                timerSubAmmo = 0f;
            }
            if (timerKill >= dameKill) {
                timerKill = 0f;
                // This local temp hides the field of the same name, so the muzzle flash angles are
                // not touched. The zombie is moved 2000 units along x and stays active. The blood
                // goes at its old x, one unit up and two ahead on z, and the splatter goes near
                // the ground with a random yaw.
                Vector3 temp = target.position;
                temp.x += 2000f;
                target.position = temp;
                target = null;
                temp.x -= 2000f;
                temp.y = 1f;
                temp.z += 2f;
                blood.position = temp;
                blood.gameObject.SetActive(true);
                temp.y = .05f;
                Quaternion rotation = Quaternion.Euler(0f, Random.Range(0f, 360f), 0f);
                bloodSplater.Spawn(temp, rotation);
                CarStats.totalKillZombie.Value++;
            }
        }
    }

    private void OnDisable() {
        particleBullet.SetActive(false);
        for (int i = 0; i < muzzleFlashs.Length; i++) {
            muzzleFlashs[i].gameObject.SetActive(false);
        }
    }
    #endregion
}
