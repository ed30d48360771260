/*
 * Drives a 2D car by writing one shared JointMotor2D to every WheelJoint2D each physics step.
 * FixedUpdate first publishes speed into Logic.isIdle, Logic.isSlow and the static velocity. Once
 * Logic.IsEnd is set it only brakes. Otherwise it turns buttons, or a fixed dir of 1 in intro,
 * into motor speed, adding a slope term, coasting and braking. Fire2 pushes motor speed negative
 * toward maxFwdSpeed.
 */
using System.Collections;
using UnityEngine;

public class WheelJointCarMovement : MonoBehaviour {
    private WheelJoint2D[] wheelJoints;
    public Transform centerOfMass;
    JointMotor2D motorBack;
    float dir;

    float torqueDir;
    public Transform rearWheel;
    public Transform frontWheel;
    float slope;
    bool isPlay;

    Rigidbody2D rg2d;
    VehicleControl vehicleControl;

    [SerializeField] private float maxFwdSpeed = -5000f;
    [SerializeField] private float maxBwdSpeed = 2000f;
    private float accelerationRate = 1000f;
    private float decelerationRate = -100f;
    private float brakeSpeed = 2500f;

    float gravity = 9.81f;
    bool isBrake;
    bool intro;
    public static float velocity;



    // Use this for initialization
    void Start() {

        intro = false;

        rg2d = GetComponent<Rigidbody2D>();
        // The body and every wheel body are scaled by the same factor of 18.
        rg2d.mass *= 18;

        vehicleControl = GetComponent<VehicleControl>();

        rg2d.centerOfMass = centerOfMass.localPosition;
        wheelJoints = gameObject.GetComponents<WheelJoint2D>();
        // JointMotor2D is a struct, so changes take effect only when the loops assign it back to
        // each joint.
        motorBack = wheelJoints[0].motor;

        if (!vehicleControl.Intro) {

            // In intro no CheckAirTime is added, and dir stays 1, so the car drives with no input.
            wheelJoints[0].connectedBody.gameObject.AddComponent<CheckAirTime>();
        } else {
            dir = 1;
            intro = true;
        }

        for (int i = 0; i < wheelJoints.Length; i++) {
            wheelJoints[i].connectedBody.mass *= 18;
            wheelJoints[i].connectedBody.tag = "WHEEL";


        }

        Logic.isIdle = true;


    }
    void FixedUpdate() {

        float magni = rg2d.velocity.magnitude;
        velocity = magni;
        // For example, speed 2 sets isIdle false and isSlow false, while speed 4 sets isSlow true.
        if (magni > 1) {

            Logic.isIdle = false;
            if (magni > 3)
                Logic.isSlow = true;
            else
                Logic.isSlow = false;
        } else {
            Logic.isIdle = true;
            Logic.isSlow = false;
        }


        if (Logic.IsEnd) {


            isBrake = true;

            // With a clamp to the range 0 to maxBwdSpeed, a negative speed drops to 0 at once.
            motorBack.motorSpeed = Mathf.Clamp(motorBack.motorSpeed - brakeSpeed * Time.deltaTime, 0f, maxBwdSpeed);
            for (int i = 0; i < wheelJoints.Length; i++) {
                wheelJoints[i].motor = motorBack;
            }
            return;
        }
        if (!intro) {

            dir = (CnControls.CnInputManager.GetButton("Fire2") ? 1 : 0);
            // Fire3 overrides Fire2 when both are held.
            dir = CnControls.CnInputManager.GetButton("Fire3") ? -1 : dir;
        }
        slope = transform.localEulerAngles.z;

        // Maps 0 to 360 onto a signed angle, so 350 becomes -10.
        if (slope >= 180.0f) slope = slope - 360;

        if (dir != 0) {

            // At slope 0 and a deltaTime of 0.02, speed falls by 20 per step. At 30°, the slope
            // term 9.81·0.5·80 = 392.4 cuts that to 12.15.
            motorBack.motorSpeed = Mathf.Clamp(motorBack.motorSpeed - (dir * accelerationRate - gravity * Mathf.Sin(slope * Mathf.Deg2Rad) * 80) * Time.deltaTime, maxFwdSpeed, maxBwdSpeed);

        }

        if ((dir == 0 && motorBack.motorSpeed < 0)

          || (dir == 0 && motorBack.motorSpeed == 0 && slope < 0)) {



            // Coasting moves speed toward 0 by 2 per step on flat ground. The upper bound of 0
            // keeps it from changing sign.
            motorBack.motorSpeed = Mathf.Clamp(motorBack.motorSpeed - (decelerationRate - gravity * Mathf.Sin(slope * Mathf.Deg2Rad) * 80) * Time.deltaTime, maxFwdSpeed, 0f);




        }
        else if ((dir == 0 && motorBack.motorSpeed > 0)
            ||(dir == 0 && motorBack.motorSpeed == 0 && slope > 0)) {

            

            motorBack.motorSpeed = Mathf.Clamp(motorBack.motorSpeed - (-decelerationRate - gravity * Mathf.Sin(slope * Mathf.Deg2Rad) * 80) * Time.deltaTime, 0f, maxBwdSpeed);




        }

        // Braking moves speed toward 0 at 2500 per second, and the clamp bounds stop it at 0.
        isBrake = CnControls.CnInputManager.GetButton("Jump");
        if (isBrake && motorBack.motorSpeed > 0) {


            motorBack.motorSpeed = Mathf.Clamp(motorBack.motorSpeed - brakeSpeed * Time.deltaTime, 0f, maxBwdSpeed);


        } else if (isBrake && motorBack.motorSpeed < 0) {

            isBrake = true;

            motorBack.motorSpeed = Mathf.Clamp(motorBack.motorSpeed + brakeSpeed * Time.deltaTime, maxFwdSpeed, 0f);



        }

        for (int i = 0; i < wheelJoints.Length; i++) {
            wheelJoints[i].motor = motorBack;
        }


    }

    public void _OnResetCar() {

        rg2d.velocity = Vector2.zero;
        motorBack.maxMotorTorque = 90000;
        motorBack.motorSpeed = 0;
        for (int i = 0; i < wheelJoints.Length; i++) {
            wheelJoints[i].motor = motorBack;
        }
        rg2d.isKinematic = true;
        StartCoroutine(delayOnResetCar());

    }

    IEnumerator delayOnResetCar() {

        // Real-time wait, so it still ends while timeScale is 0.
        yield return new WaitForSecondsRealtime(0.25f);
        rg2d.isKinematic = false;
    }


}
