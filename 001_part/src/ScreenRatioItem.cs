/*
 * Places or sizes this object once for the screen's aspect ratio, after Start waits myPause
 * seconds. The ratio comes from the player's screenRatio setting. In table mode a setting of 0 is
 * worked out from the camera's aspect, and the result picks an entry of zPos. In auto mode the
 * camera's left and right edges are measured instead, as ScreenGuiPos does every frame.
 */
using System.Collections;

[System.Serializable]
public class ScreenRatioItem : UnityEngine.MonoBehaviour
{
    public float[] zPos;
    public bool setSize;
    public bool auto;
    public float myPause;
    public bool leftSide;
    public float offset;
    public ScreenRatioItem()
    {
        this.myPause = 0.2F;
        this.leftSide = true;
        return;
    }

    public virtual System.Collections.IEnumerator Start()
    {
        UnityEngine.Camera cam;
        int aspect;
        cam = (UnityEngine.Camera) UnityEngine.GameObject.Find("SYSTEM/CamPositioner/Main Camera").GetComponent(typeof(UnityEngine.Camera));
        // The setting is read before the wait, and the camera at this path is used rather than
        // Camera.main.
        aspect = ((PlayerMain) UnityEngine.GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))).currentPlayer.playerSystemSettings.screenRatio;
        yield return new UnityEngine.WaitForSeconds(this.myPause);
        this.SetMyAspectRatio(aspect, cam);
        yield break;
    }

    public virtual void SetMyAspectRatio(int aspectNumber, UnityEngine.Camera cam)
    {
        if (! this.auto)
        {
            // A setting of 0 means detect: aspect above 1.7 gives 5, above 1.5 gives 4, above 1.4
            // gives 3, above 1.26 gives 2 and above 1.2 gives 1. Anything narrower stays 0 and
            // leaves the object untouched, while a 16:9 screen (1.78) gives 5.
            if ((aspectNumber == 0))
            {
                float camRatio;
                camRatio = 1.5F;
                if ((cam.aspect > 1.7F))
                {
                    aspectNumber = 5;
                    camRatio = (16 / 9F);
                }
                else
                {
                    if ((cam.aspect > 1.5F))
                    {
                        aspectNumber = 4;
                        camRatio = 1.6F;
                    }
                    else
                    {
                        if ((cam.aspect > 1.4F))
                        {
                            aspectNumber = 3;
                            camRatio = 1.5F;
                        }
                        else
                        {
                            if ((cam.aspect > 1.26F))
                            {
                                aspectNumber = 2;
                                camRatio = (4 / 3F);
                            }
                            else
                            {
                                if ((cam.aspect > 1.2F))
                                {
                                    aspectNumber = 1;
                                    camRatio = 1.25F;
                                }
                            }
                        }
                    }
                }
            }

            // Entry aspectNumber - 1 of zPos becomes the local z position, or the z scale when
            // setSize is set, so zPos needs as many entries as the largest number used; number 5
            // reads zPos[4].
            if ((aspectNumber != 0))
            {
                if (!this.setSize)
                {
                    this.transform.localPosition = new UnityEngine.Vector3(this.transform.localPosition.x, this.transform.localPosition.y, this.zPos[aspectNumber - 1]);
                }
                else
                {
                    this.transform.localScale = new UnityEngine.Vector3(this.transform.localScale.x, this.transform.localScale.y, this.zPos[aspectNumber - 1]);
                }
            }
        }
        else
        {
            float zLeftSide;
            float zRightSide;
            UnityEngine.Vector3 scale;
            UnityEngine.Vector3 leftPos;
            UnityEngine.Vector3 rightPos;
            zLeftSide = cam.ViewportToWorldPoint(new UnityEngine.Vector3(0, 0, 0)).z;
            zRightSide = cam.ViewportToWorldPoint(new UnityEngine.Vector3(1, 0, 0)).z;
            if ((this.setSize))
            {
                scale = this.transform.localScale;
                // The distance between the two viewport edges along world z becomes the x scale;
                // edges at z 3 and -3 give 6.
                scale.x = zLeftSide - zRightSide;
                this.transform.localScale = scale;
            }
            else
            {
                if ((this.leftSide))
                {
                    leftPos = this.transform.position;
                    leftPos.z = this.offset + zLeftSide;
                    this.transform.position = leftPos;
                }
                else
                {
                    rightPos = this.transform.position;
                    rightPos.z = this.offset + zRightSide;
                    this.transform.position = rightPos;
                }
            }
        }

        return ;
    }

    public virtual void Main()
    {
        return ;
    }

}
