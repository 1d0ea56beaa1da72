/*
 * Drives the player car forward each frame and steers it from the first touch or from device tilt.
 * One steering angle, moveRotate, sets the body roll, shadow yaw, front-wheel steer and extra rim
 * spin. Sideways speed lives in moveDir.x. Hits add a temporary slowdown, and a two-phase side
 * "pull" can be started by the A/D keys or by any script through static SetCarWasPulled. Trigger
 * contacts remove zombies, collect pickups and advance the map, writing into the static CarStats
 * counters that CarStats shows and saves.
 */
using System.Collections;
using UnityEngine;

public class CarMovement : ExtendBehaviour
{
    /// <summary>
    /// Moved to each collision's first contact point; its particle emitter is cached in Start as
    /// sparkCollied.
    /// </summary>
    public Transform sparkTransform;
    /// <summary>
    /// Blood decal placed just ahead of a hit zombie and activated.
    /// </summary>
    public Transform bloody;
    public MapManager mapmanager;

    /// <summary>
    /// Peak steering angle in degrees that moveRotate eases toward while steering; body roll and
    /// front-wheel steer use half of it.
    /// </summary>
    public float rotateAngle = 5f;
    /// <summary>
    /// Rate at which sideways speed approaches its target while steering; Start adds 0.35 per car
    /// level, e.g. car 2 gives 3 + 0.7 = 3.7.
    /// </summary>
    private float speedHandling = 3f;

    //Tham chiếu components
    private GameObject skidSmoke;
    private GameObject fireWarningDie;
    private Transform carBody;
    private Transform shadow;
    private Transform carWheelFL, carWheelFR, carWheelRL, carWheelRR;
    private Transform pivotLeft, pivotRight;
    private Transform wheelFLRim, wheelFRRim, wheelRLRim, wheelRRRim;
    private ParticleEmitter magnetEffect;

    //Private variables
    private float moveRotate;
    private float refSmoothTemp;    //reference smoothing
    /// <summary>
    /// Units of speed removed along the travel direction; each hit adds 4, and Update decays it
    /// back to zero.
    /// </summary>
    private float collidedSlowAmount;    //slow amount giảm tốc khi va chạm
    /// <summary>
    /// Velocity passed to Translate each frame: z is forward speed, x is sideways drift that the
    /// code keeps within about ±3.
    /// </summary>
    private Vector3 moveDir;
    private Vector3 eulerTemp;
    private Vector3 shadowTemp;
    private ParticleEmitter sparkCollied;
    private WaitForSeconds waitRotateWheel;

    //Xoay xe
    public static bool isPulled;
    /// <summary>
    /// Static so SetCarWasPulled can set it without an instance; Start resets the pull state each
    /// run.
    /// </summary>
    private static bool isPullRight;
    /// <summary>
    /// SmoothDamp smooth time for pullForce in seconds; larger values make each phase of a pull
    /// slower.
    /// </summary>
    private static float pullAmount;
    /// <summary>
    /// False while the body swings out during a pull, true while it swings back.
    /// </summary>
    private bool isTurnBack;
    /// <summary>
    /// Rotation speed of the body around its pivot in degrees per second, damped from 100 toward 0
    /// and back again.
    /// </summary>
    private float pullForce;
    private float pullRef;

    /// <summary>
    /// Time.time of the last map change, used to ignore change-map exits that come within 3 seconds
    /// of it.
    /// </summary>
    private float flagTimeTriggerCall;

    public override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {    
        //Finding children
        pivotLeft = transform.FindChild("Pivot Left");
        // FindChild returns null for a missing path, so the hierarchy must contain all these
        // children; the lines that read .gameObject would throw without them.
        pivotRight = transform.FindChild("Pivot Right");
        carBody = transform.FindChild("CarBody");
        shadow = transform.FindChild("Shadow");
        carWheelFL = transform.FindChild("CarBody/Wheel FL");
        carWheelFR = transform.FindChild("CarBody/Wheel FR");
        carWheelRL = transform.FindChild("CarBody/Wheel RL");
        carWheelRR = transform.FindChild("CarBody/Wheel RR");
        skidSmoke = transform.FindChild("CarBody/CarSmoke").gameObject;
        fireWarningDie = transform.FindChild("Warning Die").gameObject;
        //particle
        magnetEffect = GetComponentInChildren<ParticleEmitter>();

        GameData.isStartGameNotChangeMap = true; 
        waitRotateWheel = new WaitForSeconds(0.05f);
        StartCoroutine(RotateWheel());

        // RotateWheel is started above but yields before it touches the rims, so assigning them
        // here is still in time.
        wheelFLRim = carWheelFL.GetChild(0);
        wheelFRRim = carWheelFR.GetChild(0);
        wheelRLRim = carWheelRL.GetChild(0);
        wheelRRRim = carWheelRR.GetChild(0);

        //Get first move speed
        if (GameData.isHeadStartEnable)
        {
            moveDir = transform.forward * 30f;
        }
        else
        {
            moveDir = transform.forward * 18f;
        }     

        sparkCollied = sparkTransform.particleEmitter;
        // The pull state is static, so it is reset here to clear any pull left from a previous
        // run.
        isPullRight = false;
        pullAmount = 0.3f;
        isPulled = false;
        isTurnBack = false;
        pullForce = 100f;
        pullRef = 0f;

        //thêm handling cho xe, xe càng tốt thì tốc độ quẹo càng cao
        speedHandling = speedHandling + (int)GameData.car * 0.35f;

        flagTimeTriggerCall = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Score is round(z + 100), so this starts at z ≈ 300. Each frame closes 2·deltaTime of the
        // gap, e.g. at 60 fps 30 becomes 29.6. The snap below 18.02 ends the lerp, which never
        // lands exactly on 18.
        if (moveDir.z > 18f && CarStats.totalScore.Value >= 400)
        {
            moveDir.z = Mathf.Lerp(moveDir.z, 18f, 2*Time.deltaTime);
            if (moveDir.z < 18.02f)
            {
                moveDir.z = 18f;
            }
        }
        //Làm cho xe quay phải trái khi nhấn D, A
        if (Input.GetKeyUp(KeyCode.D) && !isPulled)
        {
            // Releasing D or A starts a pull toward that side with 0.45 s smoothing.
            SetCarWasPulled(true, .45f);
        }
        else if (Input.GetKeyUp(KeyCode.A) && !isPulled)
        {
            SetCarWasPulled(false, .45f);
        }

        //Collided Slow down
        if (collidedSlowAmount <= 0)
        {
            transform.Translate(moveDir * Time.deltaTime);
        }
        else
        {
            // Example: right after one hit the slowdown is 4, so a speed of 18 becomes 14. It is
            // zeroed below 1 because Lerp only approaches 0.
            collidedSlowAmount = Mathf.Lerp(collidedSlowAmount, 0f, 2 * Time.deltaTime);

            transform.Translate((moveDir - moveDir.normalized * collidedSlowAmount) * Time.deltaTime);

            if (collidedSlowAmount < 1f)
            {
                collidedSlowAmount = 0f;
            }
        }

        if (ProfileManager.settings.touchControl)
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                // Touches in the bottom 75/320 of the screen height are ignored, and then neither
                // steering nor recentring happens that frame.
                if (touch.position.y > Screen.height * 75f / 320f)
                {
                    if (touch.position.x > Screen.width / 2)
                    {
                        TiltCar(true);
                    } 
                    else
                    {
                        TiltCar(false);
                    }
                }
            }
            else
            {
                // With no touch and no pull, the steering angle and drift relax to zero. Drift is
                // damped at rate 20 outside ±3 and at 3 inside, so drift past the edge stops
                // quickly.
                if (!isPulled)
                {
                    if (Mathf.Abs(moveRotate) > 0.15f)
                    {
                        moveRotate = Mathf.LerpAngle(moveRotate, 0f, 3f * Time.deltaTime);
                    }
                    else
                    {
                        moveRotate = 0;
                    }
                    
                    if (transform.position.x > 3f)
                    {
                        moveDir.x = Mathf.Lerp(moveDir.x, 0f, 20 * Time.deltaTime);
                    }
                    else if (transform.position.x < -3f)
                    {
                        moveDir.x = Mathf.Lerp(moveDir.x, 0, 20 * Time.deltaTime);
                    }
                    else
                    {
                        moveDir.x = Mathf.Lerp(moveDir.x, 0, 3 * Time.deltaTime);
                    }
                }
            }
        }
        else
        {
            //Tilt accelero
            if (Mathf.Abs(Input.acceleration.x) > 0.14f)
            {
                if (Input.acceleration.x > 0.14f)
                {
                    TiltCar(true);
                } 
                else if (Input.acceleration.x < -0.14f)
                {
                    TiltCar(false);
                }
            }
            else
            {
                // Inside the ±0.14 accelerometer dead zone, the car recentres by the same rules as
                // the touch branch with no finger down.
                if (!isPulled)
                {
                    if (Mathf.Abs(moveRotate) > 0.15f)
                    {
                        moveRotate = Mathf.LerpAngle(moveRotate, 0f, 3f * Time.deltaTime);
                    }
                    else
                    {
                        moveRotate = 0;
                    }

                    if (transform.position.x > 3f)
                    {
                        moveDir.x = Mathf.Lerp(moveDir.x, 0f, 20 * Time.deltaTime);
                    }
                    else if (transform.position.x < -3f)
                    {
                        moveDir.x = Mathf.Lerp(moveDir.x, 0, 20 * Time.deltaTime);
                    }
                    else
                    {
                        moveDir.x = Mathf.Lerp(moveDir.x, 0, 3 * Time.deltaTime);
                    }
                }
            }
        }
        // A pull has two phases. Out: the body rotates around the pivot on the pull side while
        // pullForce is damped from 100 toward 0. Once it drops below 1, back: the rotation
        // reverses while pullForce returns toward 100.
        if (isPulled)
        {
            if (!isTurnBack)
            {
                if (isPullRight)
                {
                    carBody.RotateAround(pivotRight.position, carBody.forward, -pullForce * Time.deltaTime);
                    if (transform.position.x < 3f)
                    {
                        // During the out phase the car drifts toward the pull side at 0.7, but
                        // stops drifting once it is past the ±3 edge.
                        moveDir.x = Mathf.Lerp(moveDir.x, 0.7f, 3 * Time.deltaTime);
                    }
                    else
                    {
                        moveDir.x = Mathf.Lerp(moveDir.x, 0f, 20 * Time.deltaTime);
                    }
                }
                else
                {
                    carBody.RotateAround(pivotLeft.position, carBody.forward, pullForce * Time.deltaTime);
                    if (transform.position.x > -3f)
                    {
                        moveDir.x = Mathf.Lerp(moveDir.x, -0.7f, 3 * Time.deltaTime);
                    }
                    else
                    {
                        moveDir.x = Mathf.Lerp(moveDir.x, 0f, 20 * Time.deltaTime);
                    }
                }
                pullForce = Mathf.SmoothDamp(pullForce, 0f, ref pullRef, pullAmount);
                if (pullForce < 1f)
                {
                    isTurnBack = true;
                    // Clearing the SmoothDamp velocity makes the back phase start from rest
                    // instead of carrying over the out phase's speed.
                    pullRef = 0f;
                }
            }
            else
            {
                if (isPullRight)
                {
                    carBody.RotateAround(pivotRight.position, carBody.forward, pullForce * Time.deltaTime);
                }
                else
                {
                    carBody.RotateAround(pivotLeft.position, carBody.forward, -pullForce * Time.deltaTime);
                }
                pullForce = Mathf.SmoothDamp(pullForce, 100f, ref pullRef, pullAmount);
                // The pull ends at 92 rather than 100, so the back sweep does not exactly cancel
                // the out sweep. The body is therefore snapped to height 0.5 at the car's position
                // with zero world rotation.
                if (pullForce >= 92f)
                {
                    isPulled = false;
                    isTurnBack = false;
                    pullRef = 0f;
                    pullForce = 100;
                    Vector3 temppos = transform.position;
                    temppos.y = 0.5f;
                    carBody.position = temppos;
                    Quaternion downQuaternion = Quaternion.Euler(Vector3.zero);
                    carBody.rotation = downQuaternion;
                }
            }
        }
        else
        {
            // Outside a pull, the body yaws by moveRotate and rolls by half of it, with x tilt
            // zeroed every frame.
            eulerTemp = carBody.localEulerAngles;
            eulerTemp.x = 0;
            eulerTemp.y = moveRotate;
            eulerTemp.z = moveRotate * 0.5f;
            carBody.localEulerAngles = eulerTemp;
        }

        shadowTemp = shadow.eulerAngles;
        shadowTemp.y = moveRotate;
        shadow.eulerAngles = shadowTemp;

        // The front wheels steer by half the body yaw, e.g. 2.5 degrees at the full 5.
        carWheelFL.localEulerAngles = Vector3.up * moveRotate * 0.5f;
        carWheelFR.localEulerAngles = Vector3.up * moveRotate * 0.5f;

        //Moving wheels
        if (Mathf.Abs(moveRotate) > 1.5f || isPulled)
        {
            // While steering past 1.5 degrees or during a pull, the rims spin every frame on top
            // of RotateWheel's 0.05 s ticks.
            wheelFLRim.Rotate(Vector3.left, -2000 * Time.deltaTime);
            wheelFRRim.Rotate(Vector3.left, -2000 * Time.deltaTime);
            wheelRLRim.Rotate(Vector3.left, -2000 * Time.deltaTime);
            wheelRRRim.Rotate(Vector3.left, -2000 * Time.deltaTime);
        }

        // The activeSelf check makes this run once. ResetAterSaveMe undoes it, but if HP is still
        // 30 or less, the next frame shows the warning again.
        if (CarStats.HP.Value <= 30 && !fireWarningDie.activeSelf)
        {
            fireWarningDie.SetActive(true);
            skidSmoke.SetActive(false);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        collidedSlowAmount += 4f;

        Vector3 spark = collision.contacts[0].point;
        spark.y = 1f;
        sparkTransform.position = spark;

        sparkCollied.Emit();

        // Integer Random.Range excludes its maximum, so each hit costs 5 to 19 HP, or nothing with
        // head start. HP can go below 0, which CarStats treats as death.
        if (CarStats.HP.Value > 0 && !GameData.isHeadStartEnable)
        {
            CarStats.HP.Value -= UnityEngine.Random.Range(5, 20);
        }

        if (collision.collider.CompareTag("Obs"))
        {
            CameraFollow.AddShake();
            // The obstacle's own rigidbody is knocked with a random sideways force from -250 to
            // 249, plus 70 up and 50 forward.
            collision.rigidbody.AddForce(Random.Range(-250, 250), 70f, 50f);
            GameController.Instance.PlaySfxSound(GameController.SfxSoundType.crash);
        }
        else if (collision.collider.CompareTag("DeadObj"))
        {
            CameraFollow.AddShake();
            GameController.Instance.PlaySfxSound(GameController.SfxSoundType.crash);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        //Thêm hàm đụng zombie chảy máu.
        if (other.CompareTag("ZombieWalk"))
        {
            // The zombie is moved 2000 units along x before being deactivated. Its original spot,
            // lowered to 0.2 and moved 2 units ahead, then places the blood decal.
            Vector3 tmp = other.transform.position;
            tmp.x += 2000f;
            other.transform.position = tmp;
            other.gameObject.SetActive(false);
            tmp.x -= 2000f;
            tmp.y = 0.2f;
            tmp.z += 2f;
            bloody.position = tmp;
            bloody.gameObject.SetActive(true);

            // A giant zombie ends the run by zeroing HP unless head start is on; the HP check
            // below then skips the kill count and sound.
            if (other.name.Contains("Giant") && !GameData.isHeadStartEnable)
            {
                CameraFollow.AddShake(0.4f);
                CarStats.HP.Value = 0;
            }

            if (CarStats.HP.Value > 0)
            {
                CarStats.totalKillZombie.Value++;
                GameController.Instance.PlaySfxSound(GameController.SfxSoundType.collision);
            }
        }

        //Ăn Coin
        else if (other.CompareTag("Coin"))
        {
            string coinName = other.name;
            // Names are tested in order, so a pickup whose name contains "Coin" is always counted
            // as a coin, and only while HP is above 0.
            if (coinName.Contains("Coin"))
            {
                if (CarStats.HP.Value > 0)
                {
                    CarStats.totalCoin.Value++;
                    GameController.Instance.PlaySfxSound(GameController.SfxSoundType.coin);
                }
            }
            else if (coinName.Contains("Magnet"))
            {
                // Stopping by name first restarts the 25-second magnet timer on each pickup
                // instead of running two timers.
                StopCoroutine("MagnetStart");
                StartCoroutine("MagnetStart");
            }

            else if (coinName.Contains("Health"))
            {
                // Example: HP 90 of 144 becomes 130, while HP 120 would be clamped to 144.
                CarStats.HP.Value += 40;
                if (CarStats.HP.Value > CarStats.maxHP.Value)
                {
                    CarStats.HP.Value = CarStats.maxHP.Value;
                }
                ResetAterSaveMe();
            }

            else if (coinName.Contains("Ammo"))
            {
                CarStats.missile.Value += 5;
                // Matches CarStats.Start: with no missile type chosen, Missile1 is selected and
                // its stored count is added on top of the +5.
                if (GameData.missile == GameData.MissileType.None)
                {
                    GameData.missile = GameData.MissileType.Missile1;
                    CarStats.missile.Value += ProfileManager.userProfile.missiles.missiles[0].number;
                }
            }

            //Tắt liền để lúc gụng khỏi bị gụng 1 miếng 3 lần
            other.gameObject.SetActive(false);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("TriggerChangeMapTag"))
        {
            // Start sets this flag, so the first change-map exit of a run only clears it. Later
            // exits change the map at most once per 3 seconds of game time.
            if (GameData.isStartGameNotChangeMap)
            {
                GameData.isStartGameNotChangeMap = false;
            }
            else if (Time.time - flagTimeTriggerCall > 3)
            {
                mapmanager.ChangeNextMap();
                flagTimeTriggerCall = Time.time;
            }
        }
    }

    /// <summary>
    /// Called each frame while steering input is held. Inside ±3 it steers toward the side; past
    /// the edge it eases the car back toward ±2.9 and winds steering and drift down.
    /// </summary>
    void TiltCar(bool isToRight)
    {
        if (isToRight)
        {
            if (transform.position.x < 3f)
            {
                // Steering targets a drift of 5 (left: -5) at the handling rate.
                moveRotate = Mathf.LerpAngle(moveRotate, rotateAngle, 3 * Time.deltaTime);
                moveDir.x = Mathf.Lerp(moveDir.x, 5f, speedHandling * Time.deltaTime);
            } else
            {
                Vector3 temppos = transform.position;
                temppos.x = Mathf.Lerp(temppos.x, 2.9f, 5 * Time.deltaTime);
                transform.position = temppos;
                moveRotate = Mathf.LerpAngle(moveRotate, 0f, 3 * Time.deltaTime);
                moveDir.x = Mathf.Lerp(moveDir.x, 0f, 20 * Time.deltaTime);
            }
        } else
        {
            if (transform.position.x > -3f)
            {
                moveRotate = Mathf.LerpAngle(moveRotate, -rotateAngle, 3 * Time.deltaTime);
                moveDir.x = Mathf.Lerp(moveDir.x, -5f, speedHandling * Time.deltaTime);
            } else
            {
                Vector3 temppos = transform.position;
                temppos.x = Mathf.Lerp(temppos.x, -2.9f, 5 * Time.deltaTime);
                transform.position = temppos;
                moveRotate = Mathf.LerpAngle(moveRotate, 0f, 3 * Time.deltaTime);
                moveDir.x = Mathf.Lerp(moveDir.x, 0f, 20 * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Static so other scripts can start a pull; a request made while a pull is running is ignored.
    /// The pullForce argument becomes the SmoothDamp smooth time, not the pullForce field.
    /// </summary>
    public static void SetCarWasPulled(bool pullToRight, float pullForce)
    {
        if (isPulled)
        {
            return;
        }
        isPulled = true;
        isPullRight = pullToRight;
        pullAmount = pullForce;
    }

    public void ResetAterSaveMe()
    {
        fireWarningDie.SetActive(false);
        skidSmoke.SetActive(true);
    }

    /// <summary>
    /// The 25 seconds count in scaled time, so the magnet pauses while the save-me screen holds
    /// timeScale at 0. CoinManager reads CarStats.isMagnet.
    /// </summary>
    IEnumerator MagnetStart()
    {
        magnetEffect.emit = true;
        CarStats.isMagnet = true;
        yield return new WaitForSeconds(25f);
        magnetEffect.emit = false;
        CarStats.isMagnet = false;
    }

    /// <summary>
    /// Every 0.05 s, the rims step by 2000 degrees per second times the current frame's deltaTime,
    /// so the step follows frame time rather than the wait length.
    /// </summary>
    IEnumerator RotateWheel()
    {
        while (true)
        {
            yield return waitRotateWheel;
            //wheels
            wheelFLRim.Rotate(Vector3.left, -2000 * Time.deltaTime);
            wheelFRRim.Rotate(Vector3.left, -2000 * Time.deltaTime);
            wheelRLRim.Rotate(Vector3.left, -2000 * Time.deltaTime);
            wheelRRRim.Rotate(Vector3.left, -2000 * Time.deltaTime);
        }
    }
}
