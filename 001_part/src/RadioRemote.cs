/*
 * Runs an on-screen radio panel that slides down into view, takes taps that change track and
 * volume, and slides back up and destroys itself when closed. Start finds the camera, controller,
 * game, radio and label objects by name, turns off Controller input and then pauses the game.
 * Update moves the panel while slide is set. Otherwise it polls presses, raycasts through
 * ObjectFromPosition and passes the hit object's name to UpdatePannel. The up and down flags pick
 * the direction, and reaching startPosition restores input, unpauses and destroys the object.
 */
using System.Collections;

[System.Serializable]
public class RadioRemote : UnityEngine.MonoBehaviour
{
    UnityEngine.Transform myTransform;
    int myOpacity;
    UnityEngine.Camera cam;
    UnityEngine.GameObject obj;
    UnityEngine.Vector2 pressPosition;
    /// <summary>
    /// capTimer counts how long a press is held; a press is sampled once capTimer exceeds capTime,
    /// which starts at 0.
    /// </summary>
    float capTimer;
    float capTime;
    public bool enableMouse;
    bool slide;
    public UnityEngine.Vector3 startPosition;
    /// <summary>
    /// World y at which the downward slide stops.
    /// </summary>
    public float showPosition;
    bool up;
    bool down;
    Controller controller;
    GameMain gameMain;
    Radio radio;
    PlayerMain playerMain;
    int selectedTrack;
    UnityEngine.TextMesh trackText;
    UnityEngine.TextMesh trackTime;
    UnityEngine.TextMesh volValue;
    string radioValueText;
    public RadioRemote()
    {
        // slide and down start true, so Update moves the panel down from the first frame, while
        // Start is still waiting.
        this.slide = true;
        this.down = true;
        return;
    }

    public virtual System.Collections.IEnumerator Start()
    {
        this.myTransform = this.transform;
        this.myTransform.position = this.startPosition;
        this.cam = (UnityEngine.Camera) UnityEngine.GameObject.Find("Main Camera").GetComponent(typeof(UnityEngine.Camera));
        this.controller = (Controller) UnityEngine.GameObject.Find("SYSTEM").GetComponent(typeof(Controller));
        Controller.inputEnabled = false;
        this.gameMain = (GameMain) UnityEngine.GameObject.Find("SYSTEM").GetComponent(typeof(GameMain));
        this.radio = (Radio) UnityEngine.GameObject.Find("MineCart/CartRadio").GetComponent(typeof(Radio));
        this.playerMain = (PlayerMain) UnityEngine.GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
        this.trackText = (UnityEngine.TextMesh) UnityEngine.GameObject.Find("TrackText").GetComponent(typeof(UnityEngine.TextMesh));
        this.trackTime = (UnityEngine.TextMesh) UnityEngine.GameObject.Find("TrackTime").GetComponent(typeof(UnityEngine.TextMesh));
        this.volValue = (UnityEngine.TextMesh) UnityEngine.GameObject.Find("VolumeValue").GetComponent(typeof(UnityEngine.TextMesh));
        yield return new UnityEngine.WaitForSeconds(0.5F);
        if (string.IsNullOrEmpty(this.trackText.text))
        {
            this.trackText.text = "Radio OFF";
        }

        GameMain.gamePaused = true;
        this.slide = true;
        yield break;
    }

    public virtual void Update()
    {
        if ((this.slide && this.down))
        {
            // Moves down at 0.5 units per second. On reaching showPosition the panel snaps to it
            // and goes idle, with up set for the way back.
            this.myTransform.position = new UnityEngine.Vector3(this.myTransform.position.x, this.myTransform.position.y - 0.5F * 
            UnityEngine.Time.deltaTime, this.myTransform.position.z);
            if ((this.myTransform.position.y < this.showPosition))
            {
                this.myTransform.position = new UnityEngine.Vector3(this.myTransform.position.x, this.showPosition, this.myTransform.position.z);
                this.down = false;
                this.up = true;
                this.slide = false;
            }
        }
        else
        {
            if ((this.slide && this.up))
            {
                // Moves up at 1 unit per second. Once above startPosition.y the panel snaps there,
                // hands input back, unpauses and removes itself.
                this.myTransform.position = new UnityEngine.Vector3(this.myTransform.position.x, this.myTransform.position.y + UnityEngine.Time.deltaTime, 
                this.myTransform.position.z);
                if ((this.myTransform.position.y > this.startPosition.y))
                {
                    this.myTransform.position = new UnityEngine.Vector3(this.myTransform.position.x, this.startPosition.y, this.myTransform.position.z);
                    this.down = true;
                    this.up = false;
                    this.slide = false;
                    Controller.inputEnabled = true;
                    GameMain.gamePaused = false;
                    UnityEngine.Object.Destroy(this.gameObject);
                }
            }
            else
            {
                if ((UnityEngine.Input.touchCount > 0 || this.enableMouse))
                {
                    // While held, presses are sampled at intervals: capTime is 0.1 after a miss
                    // and UpdatePannel raises it to 0.2, so holding PlusOption steps the volume
                    // about five times a second.
                    this.capTimer += UnityEngine.Time.deltaTime;
                    if ((this.capTimer > this.capTime))
                    {
                        this.capTimer = 0;
                        this.capTime = 0.1F;
                        this.pressPosition = this.HitDetect();
                        // HitDetect returns zero when nothing is pressed, so zero is taken as no
                        // press.
                        if ((this.pressPosition != UnityEngine.Vector2.zero))
                        {
                            this.obj = this.ObjectFromPosition(this.pressPosition);
                            if (this.obj)
                            {
                                this.UpdatePannel(this.obj.name);
                            }
                        }
                    }
                }
            }
        }

        // These labels are rebuilt every frame. The track name comes from the clip's string form
        // with the type suffix stripped; with no clip the label keeps its text (Radio OFF). Volume
        // is shown as 0 to 10.
        this.trackTime.text = this.gameMain.SecondsToDisplayTime(this.radio.songTime);
        string value;
        value = string.Empty + this.radio.clip;
        if (this.radio.clip) this.trackText.text = value.Replace("(UnityEngine.AudioClip)", string.Empty);
        this.volValue.text = string.Empty + UnityEngine.Mathf.Round(this.radio.audio.volume * 10);
    }

    public virtual void UpdatePannel(string inputName)
    {
        this.capTime = 0.2F;
        if ((inputName == "NextOption"))
        {
            this.radio.NewSong(0);
        }
        else
        {
            if ((inputName == "BackOption"))
            {
                this.radio.NewSong(-1);
            }
            else
            {
                if ((inputName == "PlusOption"))
                {
                    // Volume moves in 0.1 steps between 0 and 1; AudioSource clamps its volume to
                    // that range.
                    if ((radio.audio.volume < 1.0F))
                        radio.audio.volume += 0.1F;
                }
                else
                {
                    if ((inputName == "MinusOption"))
                    {
                        if ((radio.audio.volume > 0)) radio.audio.volume -= 0.1F;
                    }
                    else
                    {
                        if ((inputName == "EscapeOption"))
                        {
                            // Starts the slide up, since up is already set from the way down, and
                            // unpauses at once; input returns only when the panel is gone.
                            this.slide = true;
                            GameMain.gamePaused = false;
                        }
                    }
                }
            }
        }

        this.playerMain.currentPlayer.playerSystemSettings.musicVolume = this.radio.audio.volume;
        // Any tap saves the volume to the player's settings. Below 0.1 the radio is stopped, and
        // otherwise a disabled Radio is started again, so stepping from 0 to 0.1 turns it back on.
        if ((this.radio.audio.volume < 0.1F)) this.radio.StopRadio(); else if (!this.radio.enabled) this.radio.StartRadio();
        string value;
        value = string.Empty + this.radio.clip;
        // The label drops "RadioStatic" and the type suffix from the clip's string, so "Song
        // (UnityEngine.AudioClip)" becomes "Song " with a trailing space.
        value = value.Replace("RadioStatic", string.Empty);
        this.trackText.text = value.Replace("(UnityEngine.AudioClip)", string.Empty);
        return ;
    }

    /// <summary>
    /// Casts a ray from the camera through the screen point and returns the object of the first
    /// collider hit, or null when nothing is hit.
    /// </summary>
    public virtual UnityEngine.GameObject ObjectFromPosition(UnityEngine.Vector2 position)
    {
        UnityEngine.RaycastHit hit;
        UnityEngine.GameObject returnObject;
        hit = new UnityEngine.RaycastHit();
        returnObject = null;
        UnityEngine.Ray ray;
        ray = this.cam.ScreenPointToRay(position);
        if (UnityEngine.Physics.Raycast(ray, out hit))
        {
            returnObject = hit.collider.gameObject;
        }

        return returnObject;
    }

    /// <summary>
    /// Returns the position of the first touch, else of the mouse while its left button is held,
    /// else (0, 0).
    /// </summary>
    public virtual UnityEngine.Vector2 HitDetect()
    {
        UnityEngine.Vector2 returnCoord;
        returnCoord = new UnityEngine.Vector2();
        if ((UnityEngine.Input.touchCount > 0))
        {
            returnCoord = UnityEngine.Input.GetTouch(0).position;
        }
        else
        {
            if (UnityEngine.Input.GetMouseButton(0))
            {
                returnCoord = UnityEngine.Input.mousePosition;
            }
        }

        return returnCoord;
    }

    public virtual void Main()
    {
        return ;
    }

}
