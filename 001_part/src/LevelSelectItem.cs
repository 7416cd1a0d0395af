/*
 * Builds a row of level buttons under this object, turns taps on them into a scene load or an
 * unlock purchase, and scrolls the row and a background between levels. Start instantiates one
 * copy of each levelItems prefab and sets the background step. Update reads input only while the
 * camera sits at local z -4. A tap either starts LoadLevel, opens the unlock dialog (whose buttons
 * Update then handles) or calls ShiftLevels. ShiftLevels only sets a target (stepPos) and a
 * direction (moveLevelsDir), and Update does the movement every frame. Player data is read and
 * written through the PlayerMain found on SYSTEM.
 */
using System.Collections;

[System.Serializable]
public class LevelSelectItem : UnityEngine.MonoBehaviour
{
    UnityEngine.GameObject obj;
    UnityEngine.Transform instance;
    UnityEngine.Transform cam;
    PlayerMain playerMain;
    /// <summary>
    /// Direction the row is moving in; zero means it is at rest. ShiftLevels sets it, and Update
    /// clears it on arrival.
    /// </summary>
    UnityEngine.Vector3 moveLevelsDir;
    /// <summary>
    /// Share of the background's travel per whole step, set at the end of Start; it stays 0 if
    /// Start returns early.
    /// </summary>
    float bgShiftPart;
    /// <summary>
    /// Input latch: it is cleared when a tap hits an object and set again only on a frame with no
    /// touch, mouse button or Cart_Camera press, so each press acts once.
    /// </summary>
    public bool enableInput;
    /// <summary>
    /// Level number of the last LevelItem tapped; the unlock button later uses it together with
    /// price.
    /// </summary>
    public int selectedLevel;
    public UnityEngine.Transform unlocker;
    public UnityEngine.Vector3 unlockerPos;
    public int price;
    public UnityEngine.Transform loadingscreen;
    /// <summary>
    /// Target local z of the row. It changes by 0.3 per ShiftLevels call and starts at 0.
    /// </summary>
    public float stepPos;
    /// <summary>
    /// Equals stepPos times 3.333, so one 0.3 shift comes to almost exactly one step (0.3 * 3.333 =
    /// 0.9999).
    /// </summary>
    public float step;
    public UnityEngine.Transform[] levelItems;
    public float spacing;
    public UnityEngine.Transform background;
    public LevelSelectItem()
    {
        this.enableInput = true;
        return;
    }

    public virtual void Start()
    {
        float linePosition;
        int i;
        this.playerMain = (PlayerMain) UnityEngine.GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
        this.cam = UnityEngine.GameObject.Find("Main Camera").transform;
        linePosition = 0;
        i = 0;
        int itemIndex = 0;
        for (; itemIndex < this.levelItems.Length; itemIndex ++)
        {
            UnityEngine.Transform instance;
            // Each copy sits 0.5 along x from this object's local position and starts at z -4,
            // with each next item one spacing further toward negative z; with spacing 0.3 the
            // third item is at z -4.6.
            instance = (UnityEngine.Transform) UnityEngine.Object.Instantiate(this.levelItems[i]
                , this.transform.localPosition + new UnityEngine.Vector3(0.5F, 0, (-4 + linePosition))
                , UnityEngine.Quaternion.Euler(0, 0, 0));
            instance.parent = this.transform;
            // The copy keeps the prefab's name, because Update later parses that name as the level
            // number and builds the scene name from it.
            instance.name = this.levelItems[i].name;
            i ++;
            linePosition -= this.spacing;
            // In demo mode only the first two items are built, and the early return skips the
            // bgShiftPart line, so it stays 0 and the background target stays at -0.5.
            if (GameMain.demoMode && (itemIndex == 1))
            {
                return ;
            }
        }

        // This is the background travel per level step. For example, 5 items give 0.25. A single
        // item has no step, and its divisor is kept at 1.
        this.bgShiftPart = 1.0F / UnityEngine.Mathf.Max(1, this.levelItems.Length - 1);
        return ;
    }

    public virtual void Update()
    {
        // Input is read only while the camera is at exactly local z -4; the scrolling and
        // background code below runs in any case.
        if (this.cam.localPosition.z == -4)
        {
            if (UnityEngine.Input.touchCount > 0 || UnityEngine.Input.GetMouseButton(0) || UnityEngine.Input.GetButtonDown("Cart_Camera"))
            {
                this.obj = Interface.ObjectFromHit();
                if (this.enableInput && this.obj)
                {
                    this.enableInput = false;
                    // Any tapped object with ButtonTouchAnimation plays its Wobble coroutine,
                    // whatever else the tap does.
                    if (this.obj.GetComponent(typeof(ButtonTouchAnimation)))
                    {
                        ((ButtonTouchAnimation) this.obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine_Auto(((ButtonTouchAnimation) 
                            this.obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
                    }

                    if (this.obj.GetComponent(typeof(LevelItem)))
                    {
                        this.selectedLevel = ((LevelItem) this.obj.GetComponent(typeof(LevelItem))).myLevel;
                        // The unlock dialog is offered only for the level right after the player's
                        // current one, in the player's current theme, and only if levelstate is
                        // "unlockable"; tapping that level in any other state does nothing else.
                        if ((this.playerMain.currentPlayer.level + 1) == this.selectedLevel && (this.playerMain.currentPlayer.theme == 
                        ((LevelItem) this.obj.GetComponent(typeof(LevelItem))).myTheme))
                        {
                            if ((this.playerMain.currentPlayer.levelstate == "unlockable"))
                            {
                                UnityEngine.MonoBehaviour.print("Start Unlocking Stuff");
                                // The dialog is a new unlocker instance at unlockerPos with zero
                                // rotation. Its TextMesh shows the level and the price from the
                                // LevelItem, such as "Unlock level 4 ?" with "cost 200 gold" on a
                                // second line.
                                this.instance = (UnityEngine.Transform) UnityEngine.Object.Instantiate(this.unlocker, this.unlockerPos, 
                                    this.transform.rotation);
                                this.instance.eulerAngles = UnityEngine.Vector3.zero;
                                this.price = ((LevelItem) this.obj.GetComponent(typeof(LevelItem))).levelPrice;
                                ((UnityEngine.TextMesh) this.instance.GetComponentInChildren(typeof(UnityEngine.TextMesh))).text = "Unlock level " 
                                    + this.selectedLevel + " ?" + "\ncost " + this.price + " gold";
                                GameMain.GuiPosition("LevelUnlock", true);
                            }
                        }
                        else
                        {
                            // Every other LevelItem tap stores the parsed object name as
                            // lastPlayedLevel and loads a scene named by a theme letter plus the
                            // object name, taken from lastPlayedTheme (0 M, 1 I, 2 T, 3 B). Theme
                            // 1 and item "7" give "I7", and any other theme value loads nothing.
                            this.playerMain.currentPlayer.playerSystemSettings.lastPlayedLevel = UnityScript.Lang.UnityBuiltins.parseInt(this.obj.name);
                            if ((this.playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme == 0))
                            {
                                // Disabling this component stops Update from taking more input,
                                // while the LoadLevel coroutine keeps running.
                                this.enabled = false;
                                this.StartCoroutine_Auto(this.LoadLevel("M" + this.obj.name));
                            }
                            else
                            {
                                if ((this.playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme == 1))
                                {
                                    this.enabled = false;
                                    this.StartCoroutine_Auto(this.LoadLevel("I" + this.obj.name));
                                }
                                else
                                {
                                    if ((this.playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme == 2))
                                    {
                                        this.enabled = false;
                                        this.StartCoroutine_Auto(this.LoadLevel("T" + this.obj.name));
                                    }
                                    else
                                    {
                                        if ((this.playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme == 3))
                                        {
                                            this.enabled = false;
                                            this.StartCoroutine_Auto(this.LoadLevel("B" + this.obj.name));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if ((this.obj.name == "unlocklevel"))
                        {
                            // Buying uses price and selectedLevel from the last unlock dialog.
                            // With enough gold it deducts the price, raises the player's level to
                            // the bought one, sets levelstate to "locked" and saves.
                            if (this.playerMain.currentPlayer.gold >= this.price)
                            {
                                UnityEngine.MonoBehaviour.print("UNLOCK");
                                ((UnityEngine.TextMesh) this.instance.GetComponentInChildren(typeof(UnityEngine.TextMesh))).text = "Unlocked Level " 
                                    + this.selectedLevel;
                                this.playerMain.currentPlayer.gold -= this.price;
                                this.playerMain.currentPlayer.level = this.selectedLevel;
                                SoundFX.play(10, 1.0F);
                                this.playerMain.currentPlayer.levelstate = "locked";
                                this.playerMain.WritePlayerStats();
                            }
                            else
                            {
                                ((UnityEngine.TextMesh) this.instance.GetComponentInChildren(typeof(UnityEngine.TextMesh))).text = "Sorry!" + 
                                    "\n" + "You only have" + "\n" + this.playerMain.currentPlayer.gold + " " + "gold";
                                SoundFX.play(21, 1);
                                UnityEngine.Object.Destroy(this.obj);
                            }

                            // Either way the buy and cancel buttons are removed and the OK button,
                            // found by name, is made visible and clickable; the dialog stays until
                            // OK destroys it.
                            UnityEngine.Object.Destroy(this.obj);
                            UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("cancelunlock"));
                            UnityEngine.GameObject okButton;
                            okButton = UnityEngine.GameObject.Find("unlockOKbutton");
                            okButton.transform.collider.enabled = true;
                            okButton.transform.renderer.enabled = true;
                        }
                        else
                        {
                            if ((this.obj.name == "cancelunlock"))
                            {
                                UnityEngine.Object.Destroy(this.instance.gameObject);
                            }
                            else
                            {
                                if ((this.obj.name == "unlockOKbutton"))
                                {
                                    UnityEngine.Object.Destroy(this.instance.gameObject);
                                }
                                else
                                {
                                    if ((this.obj.name == "NextLevelButton"))
                                    {
                                        // Next moves the row toward +z, against the -z direction
                                        // the items were laid out in, and Last moves it back.
                                        this.ShiftLevels("Left");
                                    }
                                    else
                                    {
                                        if ((this.obj.name == "LastLevelButton"))
                                        {
                                            this.ShiftLevels("Right");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                this.enableInput = true;
            }
        }

        // The row moves at 1 unit per second along local z until it comes within 0.05 of
        // stepPos, then snaps onto stepPos and stops.
        if (this.moveLevelsDir != UnityEngine.Vector3.zero)
        {
            this.transform.Translate(this.moveLevelsDir * UnityEngine.Time.deltaTime);
            if ((this.moveLevelsDir == new UnityEngine.Vector3( 0 , 0 , 1 )))
            {
                if ((this.transform.localPosition.z > (-0.05F + this.stepPos)))
                {
                    this.transform.localPosition = new UnityEngine.Vector3(this.transform.localPosition.x, this.transform.localPosition.y, this.stepPos);
                    this.moveLevelsDir = UnityEngine.Vector3.zero;
                }
            }

            if ((this.moveLevelsDir == new UnityEngine.Vector3( 0 , 0 , (-1) )))
            {
                if ((this.transform.localPosition.z < (0.05F + this.stepPos)))
                {
                    this.transform.localPosition = new UnityEngine.Vector3(this.transform.localPosition.x, this.transform.localPosition.y, this.stepPos);
                    this.moveLevelsDir = UnityEngine.Vector3.zero;
                }
            }
        }

        this.step = this.stepPos * 3.333F;
        // Background z eases toward -0.5 + step * bgShiftPart, closing 3 * deltaTime of the
        // remaining gap each frame. With 5 items (0.25) and stepPos 0.6, step is 1.9998 and the
        // target is about 0.
        this.background.localPosition = new UnityEngine.Vector3(this.background.localPosition.x, this.background.localPosition.y, UnityEngine.Mathf.Lerp(this.background.localPosition.z, (-0.5F + this.step * this.bgShiftPart), 
        3 * UnityEngine.Time.deltaTime));
        return ;
    }

    /// <summary>
    /// Saves player stats and waits 0.4 s. It then sets the settings panel's menuState to
    /// LoadScene, spawns the loading screen at a fixed position and waits 3 s more before loading
    /// the scene called name.
    /// </summary>
    public virtual System.Collections.IEnumerator LoadLevel(string name)
    {
        this.playerMain.WritePlayerStats();
        yield return new UnityEngine.WaitForSeconds(0.4F);
        MainSettings mainsettings;
        mainsettings = (MainSettings) UnityEngine.GameObject.Find("SettingsPannel").GetComponent(typeof(MainSettings));
        mainsettings.menuState = "LoadScene";
        UnityEngine.Object.Instantiate(this.loadingscreen, new UnityEngine.Vector3(0, 1.153364F, -3.884775F), UnityEngine.Quaternion.Euler
        (0, 0, 0));
        yield return new UnityEngine.WaitForSeconds(3);
        UnityEngine.MonoBehaviour.print("Loading Level: " + name);
        UnityEngine.Application.LoadLevel(name);
        yield break;
    }

    public virtual void ShiftLevels(string direction)
    {
        if ((direction == "Left"))
        {
            // Left is accepted while stepPos is below spacing * (count - 2); with spacing 0.3 and
            // 5 items that limit is 0.9. The step is always 0.3, whatever spacing is.
            if ((this.stepPos < (this.spacing * this.levelItems.Length - 2 * this.spacing)))
            {
                this.moveLevelsDir = new UnityEngine.Vector3(0, 0, 1);
                this.stepPos += 0.3F;
            }
        }
        else
        {
            if ((direction == "Right"))
            {
                // Right is accepted only while stepPos is above 0, so the row cannot move back
                // past its first position.
                if ((this.stepPos > 0))
                {
                    this.moveLevelsDir = new UnityEngine.Vector3(0, 0, -1);
                    this.stepPos -= 0.3F;
                }
            }
        }

        return ;
    }

    /// <summary>
    /// Destroys the whole level-select object one second after the coroutine starts.
    /// </summary>
    public virtual System.Collections.IEnumerator UnloadLevelSelect()
    {
        yield return new UnityEngine.WaitForSeconds(1);
        UnityEngine.Object.Destroy(this.gameObject);
        yield break;
    }

    public virtual void Main()
    {
        return ;
    }

}
