/*
 * Turns this transform about its local z axis to 60 degrees per gear and sets a lever pointer to a
 * given height. Gear sets the target and direction and re-enables the component. Update turns at
 * speed degrees per second until past the target, snaps to it and disables itself. Start selects
 * gear 1 from lastGear 0, so the first turn goes upward to 60.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class GearRoller : MonoBehaviour {
    public float speed = 110f;

    private Transform myTransform;
    private Transform lever;

    public int gear = 0;
    public int lastGear = 0;
    public int targetZrot = 0;
    public int dir = 1;

    private Transform leverPointer;

    void Start() {
        myTransform = transform;
        leverPointer = GameObject.Find("Pointer").transform;

        //set default
        Gear(1, 0.1919f);
    }

    void Update() {
        Quaternion rotation = myTransform.localRotation;
        Vector3 angles = rotation.eulerAngles;
        angles.z = (angles.z + (speed * dir * Time.deltaTime));
        rotation.eulerAngles = angles;
        myTransform.localRotation = rotation;

        if (dir > 0) {
            // Stops only once 10 degrees beyond the target and then snaps back. For gear 1 the
            // target is 60, so the turn at 110 deg/s runs until z reaches 70, then snaps to 60.
            if (myTransform.localRotation.eulerAngles.z - 10 >= targetZrot) {
                SetZRotation(targetZrot);
                enabled = false;
            }
        } else {
            if (myTransform.localRotation.eulerAngles.z <= targetZrot + 10) {
                SetZRotation(targetZrot);
                enabled = false;
            }
        }
    }

    private void SetZRotation(float z) {
        Quaternion rotation = myTransform.localRotation;
        Vector3 angles = rotation.eulerAngles;
        angles.z = z;
        rotation.eulerAngles = angles;
        myTransform.localRotation = rotation;
    }

    public void Gear(int gear, float lPos) {
        // Repeating the current gear leaves the rotation alone, but the pointer's y is still set
        // on every call.
        if (gear != lastGear) {
            if (gear > lastGear)
                dir = 1;
            else
                dir = -1;

            lastGear = gear;
            targetZrot = gear * 60;
            enabled = true;
        }

        Vector3 pointerPos = leverPointer.localPosition;
        pointerPos.y = lPos;
        leverPointer.localPosition = pointerPos;
    }

}
