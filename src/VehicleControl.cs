/*
 * Ties the vehicle to scene-wide state. It copies its Intro flag into Logic and keeps the camera
 * trigger on the car while it moves. Touching a CHECKEND trigger ends the game, or in intro mode
 * freezes time. Resetting the car is done together with WheelJointCarMovement.
 */
using Facebook.Unity;
using UnityEngine;

public class VehicleControl : MonoBehaviour {

    public Transform dustPos;

    [HideInInspector]
    public Transform triggerCamera;

    [Header("WEAPONS")]
    public bool withFire;

    [HideInInspector]
    public WheelJointCarMovement wheelJointCarMovement;
    bool Following;

    public AudioClip clipVehicle;

    public bool Intro;

    public float cooldownTime = 5;


    // Use this for initialization
    void Awake() {

        wheelJointCarMovement = GetComponent<WheelJointCarMovement>();
        Logic.INTRO = Intro;
    }

    void Start() {

        triggerCamera = GameObject.FindGameObjectWithTag("TRIGGERCAMERA").transform;
        SoundAndMusicPower.Instance.SetClipVehicle(clipVehicle);
    }
    // Update is called once per frame
    void Update() {

        // WheelJointCarMovement sets Logic.isIdle while speed is at most 1, so the camera trigger
        // stays put until the car moves faster.
        if (Logic.isIdle) return;
        triggerCamera.position = transform.position;
    }

    void OnTriggerEnter2D(Collider2D coll) {

        // Outside intro a CHECKEND contact ends the game once, since isEnd stops repeat calls. In
        // intro it pauses by setting timeScale to 0.
        if (!Intro) {
            if (GameControl.Instance.isEnd) return;
            if (coll.tag == "CHECKEND")
                GameControl.Instance.EndGame();
        } else {

            if (coll.tag == "CHECKEND") {

                Logic.isPause = true;
                Time.timeScale = 0;
            }
        }



    }

    /// <summary>
    /// Repeats the enter check on every physics step, so a car already inside the CHECKEND trigger
    /// still gets there on later steps.
    /// </summary>
    void OnTriggerStay2D(Collider2D coll) {

        if (!Intro) {
            if (GameControl.Instance.isEnd) return;
            if (coll.tag == "CHECKEND")
                GameControl.Instance.EndGame();
        } else {
            if (coll.tag == "CHECKEND") {

                Logic.isPause = true;
                Time.timeScale = 0;
            }
        }
    }

    public void _OnResetCar() {

        Logic.isIdle = true;


        Following = true;
        wheelJointCarMovement._OnResetCar();

        // Lifts the car 2.5 units and levels it. The body stays kinematic for 0.25 s of real time,
        // so this placement holds before physics resumes.
        transform.position += new Vector3(0, 2.5f, 0);
        transform.rotation = Quaternion.Euler(Vector3.zero);


    }

    void OnCollisionEnter2D(Collision2D coll) {

        if (coll.gameObject.tag == "BRICK") SoundAndMusicPower.Instance.PlayClipBrick();
    }


}
