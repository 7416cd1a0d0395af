/*
 * Drives a physics mine cart. FixedUpdate pushes the rigidbody forward with enginePower and
 * sideways with xForce. Update decides each frame whether the engine may push, based on
 * gravity-wheel ground contact and speed against speedLimit, and also handles pausing and the end
 * of side shifts. LeftShift and RightShift spend one of three side hops by turning off the wheel
 * colliders and setting xForce; Update later restores the wheels, and touching down on the first
 * wheel pair refills the count. Collisions either trigger miner animations or, when the cart body
 * hits something not tagged Stopper, the death path through GameMain, after which ResetCart
 * respawns the cart at the start point stored in Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MineCartEngine : MonoBehaviour
{
    GameMain gameMain;
    PlayerMain playerMain;
    Transform myTransform;
    bool engineOn = true;
    [System.NonSerialized]
    static public float enginePower = 0;
    /// <summary>
    /// Sideways force along local x, applied every physics step whether or not the engine is on;
    /// shifts and StartShift set it, and Update zeroes it once shiftTimer drops to 0.08 or below.
    /// </summary>
    float xForce;
    [System.NonSerialized]
    static public int speed = 0;
    [System.NonSerialized]
    static public int speedLimit = 56;
    [System.NonSerialized]
    static public float airTime = 0;
    [System.NonSerialized]
    static public bool grounded;
    public bool shiftLocked = false;
    /// <summary>
    /// imPaused, remAngVel and remVel hold the motion snapshot taken when GameMain.gamePaused turns
    /// on, so it can be written back on resume.
    /// </summary>
    bool imPaused = false;
    Vector3 remAngVel;
    Vector3 remVel;
    public bool crashed = false;
    public int rollSens = 5;
    public float forwardPitchBoost = 1.5f;
    public WheelCollider leftWheel1;
    public WheelCollider leftWheel2;
    public WheelCollider rightWheel1;
    public WheelCollider rightWheel2;
    public WheelCollider leftTopWheel;
    public WheelCollider rightTopWheel;
    public WheelCollider leftGravityWheel1;
    public WheelCollider leftGravityWheel2;
    public WheelCollider rightGravityWheel1;
    public WheelCollider rightGravityWheel2;
    //Animations
    public bool bumpLeft = false;
    public bool bumpRight = false;
    public bool down = false;
    public bool grabbed = false;
    public float lean = 0;
    public AnimationState leanLeft;
    public AnimationState leanRight;
    public float shiftTimer;
    public ParticleEmitter speedParticle;
    /// <summary>
    /// Remaining side shifts, from 0 to 3; CountShifts mirrors it on the three shift renderers.
    /// </summary>
    public int shiftCount = 0;
    public int lastTemp = 0;
    public Transform miner;
    public Renderer[] shifts;

    public virtual IEnumerator Start()
    {
        myTransform = transform;
        enginePower = 0;
        gameMain = (GameMain)GameObject.Find("SYSTEM").GetComponent(typeof(GameMain));
        playerMain = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
        // The shifts array is written by index, so it must already hold at least three slots.
        shifts[0] = GameObject.Find("SYSTEM/Shift1").renderer;
        shifts[1] = GameObject.Find("SYSTEM/Shift2").renderer;
        shifts[2] = GameObject.Find("SYSTEM/Shift3").renderer;
        shiftCount = 3;

        // The start point and rotation are captured after this wait, so they are wherever the cart
        // sits 0.9 s in.
        yield return new WaitForSeconds(0.9f);
        SetPhysicsLevel();
        gameMain.currentLevelSettings.playerStartPoint = myTransform.position;
        gameMain.currentLevelSettings.playerSpawnRotation = myTransform.rotation;

        yield return new WaitForSeconds(0.1f);
        shiftLocked = false;
        miner.animation["Down"].speed = 0.7f;
        miner.animation["Up"].speed = 0.7f;
        miner.animation["BumpLeft"].speed = 0.9f;
        miner.animation["BumpRight"].speed = 0.9f;
        miner.animation["LeanLeft"].speed = 0.2f;
        miner.animation["LeanRight"].speed = 0.2f;
    }

    public virtual void FixedUpdate()
    {
        if (engineOn)
            rigidbody.AddRelativeForce(xForce, 0, enginePower);
        else
            rigidbody.AddRelativeForce(xForce, 0, 0);
    }

    public virtual void Update()
    {
        // Truncated to int: a speed of 55.9 becomes 55, which still counts as below a limit of 56.
        speed = (int)rigidbody.velocity.magnitude;
        if (speedLimit != lastTemp) lastTemp = speedLimit;

        // Only the four gravity wheels decide grounded; the shift wheels play no part here.
        if (leftGravityWheel1.isGrounded || rightGravityWheel1.isGrounded || leftGravityWheel2.isGrounded || rightGravityWheel2.isGrounded)
        {
            grounded = true;
            airTime = 0;
            rigidbody.angularDrag = 0.5f;
            // The engine pushes only while strictly below the limit: with a limit of 56, a speed
            // of 55 drives and 56 cuts the engine.
            if (speed < speedLimit) {
                engineOn = true;
                rigidbody.drag = 0.05f;
            } else {
                engineOn = false;
                // Braking drag comes from a negative power only when strictly over the limit: an
                // enginePower of -20 gives a drag of 2. At exactly the limit, drag keeps its
                // previous value.
                if (enginePower < 0 && speed > speedLimit)
                    rigidbody.drag = enginePower / -10;
            }
        } else {
            grounded = false;
            engineOn = false;
            rigidbody.angularDrag = 2;
            rigidbody.drag = 0.05f;
            if (!imPaused && !crashed) airTime += Time.deltaTime;
        }

        // The snapshot is taken once, on the first paused frame. On resume the body is made
        // non-kinematic before the saved velocities are written back, so they take effect.
        if (GameMain.gamePaused) {
            if (!imPaused) {
                imPaused = true;
                remAngVel = rigidbody.angularVelocity;
                remVel = rigidbody.velocity;
                rigidbody.isKinematic = true;
            }
        } else if (imPaused && !GameMain.gamePaused) {
            imPaused = false;
            rigidbody.isKinematic = false;
            rigidbody.angularVelocity = remAngVel;
            rigidbody.velocity = remVel;
        }

        // This runs every frame the first wheel pair touches, so shifts refill at once on landing;
        // CountShifts plays no sound for a count of 3.
        if (rightWheel1.isGrounded || leftWheel1.isGrounded) {
            shiftLocked = false;
            shiftCount = 3;
            CountShifts();
            bumpLeft = false;
            bumpRight = false;
        }

        // A shift lasts until the timer falls to 0.08: a 0.24 s shift pushes sideways for about
        // 0.16 s. The wheels are re-enabled on every frame until the timer goes negative, and the
        // top wheels come back only at physics level 0.
        if (shiftTimer >= 0) {
            shiftTimer -= Time.deltaTime;
            if (shiftTimer <= 0.08f) {
                rightWheel1.enabled = true; rightWheel2.enabled = true;
                leftWheel1.enabled = true; leftWheel2.enabled = true;
                if (playerMain.currentPlayer.playerSystemSettings.physicsLevel == 0) {
                    leftTopWheel.enabled = true; rightTopWheel.enabled = true;
                }
                xForce = 0;
            }
        } else {
            // With the timer expired the lock is released even while airborne, but the count does
            // not refill.
            shiftLocked = false;
        }

        if (speedParticle) {
            if (speed >= 65) {
                speedParticle.emit = true;
                speedParticle.renderer.enabled = true;
            } else {
                speedParticle.emit = false;
                speedParticle.renderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Pitch torque is scaled by airControl times forwardPitchBoost (1.5 by default), and roll
    /// torque by airControl alone. The bump animations play only in the air and only when the roll
    /// input is beyond ±0.4.
    /// </summary>
    public virtual void Roll(Vector3 rolldir)
    {
        rigidbody.AddRelativeTorque(rolldir.x * playerMain.currentPlayer.playerSystemSettings.airControl * forwardPitchBoost, 0, rolldir.z * playerMain.currentPlayer.playerSystemSettings.airControl);
        if (rolldir.z > 0.4f && !grounded)
            if (!miner.animation.isPlaying) miner.animation.Play("BumpLeft");
            else miner.animation.CrossFade("BumpLeft", 0.13f);
        else if (rolldir.z < -0.4f && !grounded)
            if (!miner.animation.isPlaying) miner.animation.Play("BumpRight");
            else miner.animation.CrossFade("BumpRight", 0.13f);
    }

    /// <summary>
    /// Physics.maxAngularVelocity is a global Unity setting, so it caps every rigidbody: 4 with the
    /// top wheels active at level 0, and 7 for any other level.
    /// </summary>
    public virtual void SetPhysicsLevel()
    {
        if (playerMain.currentPlayer.playerSystemSettings.physicsLevel == 0) {
            rightTopWheel.collider.enabled = true;
            leftTopWheel.collider.enabled = true;
            Physics.maxAngularVelocity = 4;
        } else {
            rightTopWheel.collider.enabled = false;
            leftTopWheel.collider.enabled = false;
            Physics.maxAngularVelocity = 7;
        }
    }

    /// <summary>
    /// Strength is speed+40 clamped to 60–120. A speed of 10 gives 50, raised to 60; 50 gives 90;
    /// 90 gives 130, lowered to 120. The force is negative, toward local -x, and shiftLocked blocks
    /// another shift until Update releases it.
    /// </summary>
    public virtual void LeftShift()
    {
        if (!miner.animation.isPlaying && !down) miner.animation.Play("LookLeft");
        if (!shiftLocked && shiftCount > 0)
        {
            shiftCount -= 1;
            int strength;
            strength = speed+40;
            if (strength > 120) strength = 120; else if (strength < 60) strength = 60;
            rigidbody.angularDrag = 2;
            shiftLocked = true;
            rightWheel1.enabled = false;
            rightWheel2.enabled = false;
            leftWheel1.enabled = false;
            leftWheel2.enabled = false;
            leftTopWheel.enabled = false;
            rightTopWheel.enabled = false;
            xForce = -strength;
            bumpRight = false;
            bumpLeft = true;
            if (speed < 60)
                shiftTimer = 0.29f;
            else
                shiftTimer = 0.24f;
            CountShifts();
        }
    }

    /// <summary>
    /// Mirror of LeftShift: the same clamped strength and timer, but with a positive xForce and
    /// bumpRight set instead of bumpLeft.
    /// </summary>
    public virtual void RightShift()
    {
        if (!miner.animation.isPlaying && !down) miner.animation.Play("LookRight");
        if (!shiftLocked && shiftCount > 0) {
            shiftCount -= 1;
            int strength;
            strength = speed + 40;
            if (strength > 120) strength = 120; else if (strength < 60) strength = 60;
            rigidbody.angularDrag = 2;
            shiftLocked = true;
            rightWheel1.enabled = false;
            rightWheel2.enabled = false;
            leftWheel1.enabled = false;
            leftWheel2.enabled = false;
            leftTopWheel.enabled = false;
            rightTopWheel.enabled = false;
            xForce = strength;
            bumpRight = true;
            bumpLeft = false;
            if (speed < 60)
                shiftTimer = 0.29f;
            else
                shiftTimer = 0.24f;
            CountShifts();
        }
    }

    /// <summary>
    /// Shows one renderer per remaining shift and plays a sound for counts 0 to 2; any value
    /// outside 0 to 3 changes nothing.
    /// </summary>
    public virtual void CountShifts() {
        switch (shiftCount) {
            case 0:
                shifts[2].enabled = false;
                shifts[1].enabled = false;
                shifts[0].enabled = false;
                SoundFX.play(6, 1.0f);
                break;
            case 1:
                shifts[2].enabled = false;
                shifts[1].enabled = false;
                shifts[0].enabled = true;
                SoundFX.play(5, 1.0f);
                break;
            case 2:
                shifts[2].enabled = false;
                shifts[1].enabled = true;
                shifts[0].enabled = true;
                SoundFX.play(4, 1.0f);
                break;
            case 3:
                shifts[2].enabled = true;
                shifts[1].enabled = true;
                shifts[0].enabled = true;
                break;
        }
    }

    /// <summary>
    /// A small sideways nudge after a respawn. Update clears it at 0.08, so it acts for about 0.42
    /// s.
    /// </summary>
    public virtual void StartShift()
    {
        xForce = 35;
        shiftTimer = 0.5f;
    }

    /// <summary>
    /// Only the first contact is examined.
    /// </summary>
    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.contacts.Length > 0) {
            // The cart body touching anything not tagged Stopper kills the player; other colliders
            // fall through to the impact handling.
            if (collision.contacts[0].thisCollider.transform.name == "MineCartShape") {
                if (collision.contacts[0].otherCollider.transform.tag != "Stopper") 
                    PlayerDead();
            } else if (collision.relativeVelocity.magnitude > 12) {
                if (airTime > 0.3f) { //Dont play when going down slopes
                    // Volume grows by 0.02 per unit of impact speed: a 25 unit hit plays at 0.5.
                    SoundFX.play(15, collision.relativeVelocity.magnitude * 0.02f);
                    if (collision.relativeVelocity.magnitude > 15)
                        miner.animation.Play("BumpDown");
                } else if (collision.relativeVelocity.magnitude > 20)
                    if (bumpLeft) {
                        bumpLeft = false;
                        down = false;
                        if (!miner.animation.isPlaying) miner.animation.Play("BumpLeft");
                        else miner.animation.CrossFade("BumpLeft", 0.13f);
                    } else if (bumpRight) {
                        bumpRight = false;
                        down = false;
                        miner.animation.CrossFade("BumpRight", 0.2f);
                        if (!miner.animation.isPlaying) miner.animation.Play("BumpRight");
                        else miner.animation.CrossFade("BumpRight", 0.13f);
                    } else if (collision.relativeVelocity.magnitude > 95 && !down && !grabbed) {
                        if (!miner.animation.isPlaying) {
                            miner.animation.Play("GrabHat");
                            grabbed = true;
                        }
                    } else if (collision.relativeVelocity.magnitude > 56 && !miner.animation.isPlaying) {
                        // This toggles between sitting down and standing up. Going down clears
                        // grabbed, so the hat grab can trigger again.
                        if (down) {
                            miner.animation.Play("Up");
                            down = false;
                        } else {
                            miner.animation.Play("Down");
                            down = true;
                            grabbed = false;
                        }
                    }
            }
        }
    }

    public virtual void PlayerDead()
    {
        gameMain.PlayerDead();
        miner.animation.Play("BumpDown");
    }

    /// <summary>
    /// Disabling the component stops Update and FixedUpdate, and the saved velocities are cleared
    /// so a later resume cannot restore the crash motion. While the wait runs, the view is held on
    /// the first camera.
    /// </summary>
    public virtual IEnumerator ResetCart(int wait)
    {
        enabled = false;
        speed = 0;
        Controller.inputEnabled = false;
        rigidbody.isKinematic = true;
        remVel = Vector3.zero;
        remAngVel = Vector3.zero;
        Camera cam1 = (Camera)GameObject.Find("CartCam1").GetComponent(typeof(Camera));
        Camera cam2 = (Camera)GameObject.Find("CartCam2").GetComponent(typeof(Camera));
        Camera cam3 = (Camera)GameObject.Find("CartCam3").GetComponent(typeof(Camera));
        crashed = true;
        cam1.enabled = true;
        cam2.enabled = false;
        cam3.enabled = false;

        yield return new WaitForSeconds(wait);
        ((FollowCam)cam1.GetComponent(typeof(FollowCam))).RestoreCam();
        ((GearRoller)GameObject.Find("SYSTEM/GuiButtons/lever/GearRoller").GetComponent(typeof(GearRoller))).Gear(0, 0.1919f);

        // The cart respawns only when the player's and level's lives add up to zero or more.
        // Otherwise it stays disabled, kinematic and crashed.
        if (playerMain.currentPlayer.lifes + playerMain.currentLevel.lifes >= 0)
        {
            rigidbody.isKinematic = true;
            myTransform.position = gameMain.currentLevelSettings.playerStartPoint;
            Vector3 spawnPosition = myTransform.position;
            // The cart is placed 0.6 units above the stored start point.
            spawnPosition.y = myTransform.position.y + 0.6f;
            myTransform.position = spawnPosition;
            myTransform.rotation = gameMain.currentLevelSettings.playerSpawnRotation;
            rigidbody.drag = 0.05f;
            xForce = 0;
            shiftLocked = false;
            crashed = false;
            enginePower = 0;
            shiftCount = 3;
            enabled = true;
            // A preferred camera position of 0 or 1 picks the first or second camera; any other
            // value picks the third.
            if (playerMain.currentPlayer.playerSystemSettings.preferedCamPos == 0) {
                cam1.enabled = true;
                cam2.enabled = false;
                cam3.enabled = false;
            } else if (playerMain.currentPlayer.playerSystemSettings.preferedCamPos == 1) {
                cam1.enabled = false;
                cam2.enabled = true;
                cam3.enabled = false;
            } else {
                cam1.enabled = false;
                cam2.enabled = false;
                cam3.enabled = true;
            }
            Vector3 pointerPosition = GameObject.Find("SYSTEM/GuiButtons/lever/Pointer").transform.localPosition;
            pointerPosition.y = 0.1916618f;
            GameObject.Find("SYSTEM/GuiButtons/lever/Pointer").transform.localPosition = pointerPosition;
            // Physics resumes only after position, rotation and state have been reset, and
            // StartShift then gives the nudge that FixedUpdate applies.
            rigidbody.isKinematic = false;
            StartShift();
            yield return new WaitForSeconds(0.4f);
            ((FadeInOut)GameObject.Find("SYSTEM/CamPositioner/Main Camera/ScreenFader").GetComponent(typeof(FadeInOut))).FadeIn(1);
            Controller.inputEnabled = true;
            // Fade-in, input and the timer reset wait 0.4 s more, so the nudge starts before the
            // player gets control.
            GameMain.mainTimer = gameMain.currentLevelSettings.checkpointTime;
        }
    }
}
