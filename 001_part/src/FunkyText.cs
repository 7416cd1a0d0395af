/*
 * Slides a GUIText message in from the side, holds it at the horizontal centre, then slides it out
 * and destroys it. Start picks one of two rows through the shared GameMain.poptextCount counters.
 * Update then runs a step machine (0 arrive, 1 hold, 2 leave) that is driven by moveDirection.
 * Once the text leaves its bounds rectangle, EndFunkyText gives back the counter it took and
 * destroys the object.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class FunkyText : MonoBehaviour {
    public bool randomStuff = false;
    public float showDuration = 2.0f;
    public Vector3 startPos = new Vector3(0f, 0.8f, 0f);

    private Transform myTransform;
    private Vector3 moveDirection;
    private int moveType = -1;
    private int step = 0;

    /// <summary>
    /// Bounds in the same 0..1 space as startPos, with a margin of 0.1 on each side; leaving them
    /// ends the text.
    /// </summary>
    private Rect rect = new Rect(-0.1f, -0.1f, 1.2f, 1.2f);
    /// <summary>
    /// Tells EndFunkyText which counter to decrement: 0 for the upper row (y 0.85), 1 for the lower
    /// row (y 0.76).
    /// </summary>
    private int slot = 0;

    IEnumerator Start() {
        myTransform = transform;

        // Takes the upper row if it is free, else the lower row. If both are busy, it counts
        // itself into the upper row with a shorter 1.5 s hold, which raises that count above 1
        // (see Update).
        if ( GameMain.poptextCount[0] == 0 ) {
            startPos.y = 0.85f;
            slot = 0;
            GameMain.poptextCount[0] += 1;
        } else if ( GameMain.poptextCount[1] == 0 ) {
            startPos.y = 0.76f;
            slot = 1;
            GameMain.poptextCount[1] += 1;
        } else {
            GameMain.poptextCount[0] += 1;
            // During this wait Update still runs with moveDirection at zero, so the text does not
            // move yet.
            yield return new WaitForSeconds(0.1f);
            startPos.y = 0.85f;
            showDuration = 1.5f;
        }
        moveType = 0;


        // Texts starting left of x 1 move right at 2 units per second and others move left, so
        // with the default startPos.x of 0 the text enters from the left.
        if (startPos.x < 1)
            moveDirection = new Vector3(2, 0, 0);
        else
            moveDirection = new Vector3(-2, 0, 0);

        print("poptextPos.y " + startPos.y);
        myTransform.position = startPos;
    }

    void Update() {
        myTransform.Translate(moveDirection * Time.deltaTime);

        // While more than one text is counted in the upper row, every slot-0 text has its hold cut
        // to -1, so one that is in step 1 starts leaving on the next frame.
        if ( GameMain.poptextCount[0] > 1 && slot == 0 )
            showDuration = -1;

        if ( moveType == 0 ) { //down
            if ( step == 0 ) {
                if ( startPos.x < 1 ) { //left
                    // Snaps to exactly x 0.5 once past 0.45, since a frame at 2 units/s can step
                    // past the centre.
                    if ( myTransform.position.x > 0.45f ) {
                        myTransform.position = new Vector3(0.5f, startPos.y, 0f);
                        moveDirection = Vector3.zero;
                        step = 1;
                    }
                }
                else { //right
                    if ( myTransform.position.x < 0.55f ) {
                        myTransform.position = new Vector3(0.5f, startPos.y, 0f);
                        moveDirection = Vector3.zero;
                        step = 1;
                    }
                }
            } else if ( step == 1 ) {
                // Counts down the hold; showDuration 2 holds about 2 seconds, then step 2 resumes
                // motion in the same direction so the text exits on the far side.
                showDuration -= Time.deltaTime;
                if ( showDuration <= 0f ) {
                    if (startPos.x < 1)
                        moveDirection = new Vector3(2, 0, 0);
                    else
                        moveDirection = new Vector3(-2, 0, 0);
                    step = 2;
                }
            }
        } else if ( moveType == 1 ) { //fade up rand
            // side is declared inside Update, so it is 0 on every frame.
            int side = 0;
            if ( step == 0 ) {
                if ( myTransform.position.x < 0.5f ) { //left
                    moveDirection = new Vector3(1, 0, 0);
                    side = -1;
                    step = 1;
                } else if ( myTransform.position.x > 0.5f ) { //right
                    moveDirection = new Vector3(-1, 0, 0);
                    side = 1;
                    step = 1;
                }
            } else if ( step == 1 ) {
                if ( side == -1 ) {
                    if ( myTransform.position.x <= 0.5f ) {
                        moveDirection = Vector3.zero;
                        step = 2;
                    }
                } else if ( side == 1 ) {
                    if ( myTransform.position.x >= 0.5f ) {
                        moveDirection = Vector3.zero;
                        step = 2;
                    }
                }
            } else if ( step == 2 ) {
                showDuration -= Time.deltaTime;
                if (showDuration <= 0f)
                    moveDirection = new Vector3(UnityEngine.Random.Range(-2, 2), 0, 0);
            }
        }

        // Disabling first stops any further Update calls before Destroy takes effect at the end of
        // the frame.
        if (!rect.Contains(myTransform.position)) {
            enabled = false;
            EndFunkyText();
        }
    }

    public void SetMessage(String message, float time) {
        guiText.text = message;

        // A time of 0 or less keeps the current showDuration.
        if ( time > 0 )
            showDuration = time;
    }

    public void EndFunkyText() {
        if ( slot == 0 )
            GameMain.poptextCount[0] -= 1;
        else
            GameMain.poptextCount[1] -= 1;

        Destroy(gameObject);
    }
}
