/*
 * Slides a quick menu between a rest height (startPos) and an open height (endPos), and pauses or
 * unpauses the game through GameMain.gamePaused. CallQuickMenu toggles the direction, re-enables
 * the component and clears the static quickMenuReady flag. Update sets the flag again once a slide
 * finishes. Update also moves a pointer, found by name, from the horizontal and vertical input
 * axes.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GuiQuickMenu : MonoBehaviour {

    public bool down;
    public bool run;
    /// <summary>
    /// True while the menu is open; CallQuickMenu reads it to choose between opening and closing.
    /// </summary>
    public bool activated;
    public float startPos;
    public float endPos;

    private Transform guiPointer;

    [NonSerialized]
    public static bool quickMenuReady = true;

    /// <summary>
    /// Start leaves run on with down false, so the first Update finds the menu at startPos, takes
    /// the closing branch and disables the component until CallQuickMenu is called.
    /// </summary>
    void Start() {
        SetLocalY(transform, startPos);
        run = true;
        down = false;
        quickMenuReady = true;
    }

    void Update() {
        if (run) {
            if (down) {
                activated = true;
                if (transform.localPosition.y > endPos) {
                    transform.Translate(Vector3.forward * Time.deltaTime);
                } else {
                    SetLocalY(transform, endPos);
                    run = false;
                    down = false;

                    quickMenuReady = true;
                }
            } else {
                activated = false;
                if (transform.localPosition.y < startPos) {
                    transform.Translate(Vector3.back * Time.deltaTime);
                } else {
                    SetLocalY(transform, startPos);
                    run = false;
                    down = true;
                    enabled = false;

                    // After closing, the pointer is pushed 10 units up and its reference dropped,
                    // so the next axis input fetches and repositions it again.
                    if (guiPointer) {
                        SetLocalY(guiPointer, guiPointer.localPosition.y + 10);
                        guiPointer = null;
                    }

                    quickMenuReady = true;
                }
            }
        }

        // Input is read only while the component is enabled. Horizontal input moves the pointer on
        // y, and vertical input moves it on x with the opposite sign.
        if ((Input.GetAxis("Horizontal") != 0) || (Input.GetAxis("Vertical") != 0)) {
            if (!guiPointer) {
                guiPointer = GameObject.Find("GuiPointer").transform;
                guiPointer.localPosition = Camera.main.ScreenToViewportPoint(new Vector3(100, 100, 0.15f));
            } else {
                SetLocalY(guiPointer, guiPointer.localPosition.y + (Input.GetAxis("Horizontal") * Time.deltaTime));
                Vector3 pointerPos = guiPointer.localPosition;
                pointerPos.x = guiPointer.localPosition.x - (Input.GetAxis("Vertical") * Time.deltaTime);
                guiPointer.localPosition = pointerPos;
            }
        }
    }

    private static void SetLocalY(Transform target, float y) {
        Vector3 pos = target.localPosition;
        pos.y = y;
        target.localPosition = pos;
    }

    public IEnumerator CallQuickMenu() {
        quickMenuReady = false;
        enabled = true;
        if (!activated) {
            run = true;
            down = true;
            // Opening waits 0.3 s before pausing. Closing waits 0.5 s and unpauses only if no
            // settings panel instance exists.
            yield return new WaitForSeconds(0.3f);
            GameMain.gamePaused = true;
        } else {
            run = true;
            down = false;
            yield return new WaitForSeconds(0.5f);
            if (!GameObject.Find("SettingsPannel(Clone)"))
                GameMain.gamePaused = false;
        }
    }
}
