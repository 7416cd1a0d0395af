/*
 * Loads and saves one player profile's stats, inventory, settings and per-level times through the
 * Settings key-value store, and switches, resets and lists profiles. Most keys are a base name
 * followed by GameMain.currentProfile, with the level index in between for level data, so each
 * profile has its own copy of every value. ReadPlayerStats fills currentPlayer and the level-time
 * arrays, WritePlayerStats writes the profile back and then calls Settings.Save, and SaveRecords
 * stores only the current level's time and name. When the stored device stamp does not match this
 * device, the DeleteRecords coroutine overwrites the level times and then reads the profile again.
 * SetProfile saves the old profile, changes GameMain.currentProfile and then either starts a fresh
 * profile or loads the stored one, using the busy flag to drop overlapping calls.
 */
using System.Collections;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable()]
public class PlayerMain : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Both playerStats objects exist from construction, so ReadPlayerStats and WritePlayerStats
    /// have a currentPlayer to work on before SetProfile or DeleteProfile replace it.
    /// </summary>
    public PlayerMain()
    {
        this.currentPlayer = new playerStats();
        this.currentLevel = new playerStats();
    }
    /// <summary>
    /// Fills currentPlayer from Settings for the profile in GameMain.currentProfile. Each key is
    /// built by string concatenation, so with currentProfile "Player2" the gold value is read from
    /// "goldPlayer2". The level-time arrays are refreshed in one of two ways, depending on whether
    /// GameMain reports an active game scene.
    /// </summary>
    public virtual void ReadPlayerStats()
    {
        // The playerCode key has no profile suffix, so one device stamp covers every profile.
        this.currentPlayer.playerSystemSettings.playerCode = Settings.ReadString("playerCode");
        // The stored playerCode must equal this device's id before any profile data is read. On a
        // mismatch, none of the fields below are loaded. DeleteRecords overwrites the level times,
        // stamps this device's id and then calls ReadPlayerStats again itself.
        if (this.currentPlayer.playerSystemSettings.playerCode != UnityEngine.SystemInfo.deviceUniqueIdentifier)
        {
            // DeleteRecords runs as a coroutine, so this call returns at once with currentPlayer
            // unchanged. The profile is loaded only at the end of that coroutine, after its
            // half-second wait.
            this.StartCoroutine_Auto(this.DeleteRecords());
        }
        else
        {
            this.currentPlayer.profileName = Settings.ReadString(RuntimeServices.op_Addition("profileName", GameMain.currentProfile));
            this.currentPlayer.name = Settings.ReadString(RuntimeServices.op_Addition("playerName", GameMain.currentProfile));
            this.currentPlayer.lifes = Settings.ReadNumber(RuntimeServices.op_Addition("lifes", GameMain.currentProfile), 0);
            this.currentPlayer.gold = Settings.ReadNumber(RuntimeServices.op_Addition("gold", GameMain.currentProfile), 0);
            this.currentPlayer.level = Settings.ReadNumber(RuntimeServices.op_Addition("level", GameMain.currentProfile), 1);
            this.currentPlayer.theme = Settings.ReadNumber(RuntimeServices.op_Addition("theme", GameMain.currentProfile), 0);
            this.currentPlayer.levelstate = Settings.ReadString(RuntimeServices.op_Addition("levelstate", GameMain.currentProfile));
            this.currentPlayer.inventory.dynamite = Settings.ReadNumber(RuntimeServices.op_Addition("dynamite", GameMain.currentProfile), 0);
            this.currentPlayer.inventory.pickaxe = Settings.ReadNumber(RuntimeServices.op_Addition("pickAxe", GameMain.currentProfile), 0);
            this.currentPlayer.inventory.booster = Settings.ReadNumber(RuntimeServices.op_Addition("booster", GameMain.currentProfile), 0);
            this.currentPlayer.inventory.goldmagnet = Settings.ReadNumber(RuntimeServices.op_Addition("goldmagnet", GameMain.currentProfile), 0);
            this.currentPlayer.inventory.radio = Settings.ReadNumber(RuntimeServices.op_Addition("radio", GameMain.currentProfile), 0);
            this.currentPlayer.inventory.timeStretch = Settings.ReadNumber(RuntimeServices.op_Addition("timeStretch", GameMain.currentProfile), 0);
            this.currentPlayer.inventory.levelhint = Settings.ReadNumber(RuntimeServices.op_Addition("levelhint", GameMain.currentProfile), 0);
            this.currentPlayer.playerSystemSettings.soundfxVolume = Settings.ReadFloat(RuntimeServices.op_Addition("soundfxvolume", GameMain.currentProfile), -8f);
            this.currentPlayer.playerSystemSettings.musicVolume = Settings.ReadFloat(RuntimeServices.op_Addition("musicvolume", GameMain.currentProfile), -14f);
            this.currentPlayer.playerSystemSettings.preferedCamPos = Settings.ReadNumber(RuntimeServices.op_Addition("preferedcampos", GameMain.currentProfile), 0);
            this.currentPlayer.playerSystemSettings.qualityDetails = Settings.ReadNumber(RuntimeServices.op_Addition("qualitydetails", GameMain.currentProfile), 1);
            this.currentPlayer.playerSystemSettings.detailSetting = Settings.ReadNumber(RuntimeServices.op_Addition("detailsetting", GameMain.currentProfile), 1);
            this.currentPlayer.playerSystemSettings.camViewDistance = Settings.ReadNumber(RuntimeServices.op_Addition("camviewdistance", GameMain.currentProfile), 1);
            this.currentPlayer.playerSystemSettings.airControl = Settings.ReadNumber(RuntimeServices.op_Addition("aircontrol", GameMain.currentProfile), 2);
            this.currentPlayer.playerSystemSettings.buttonsSize = Settings.ReadFloat(RuntimeServices.op_Addition("buttonsSize", GameMain.currentProfile), 2f);
            this.currentPlayer.playerSystemSettings.leverSize = Settings.ReadFloat(RuntimeServices.op_Addition("leverSize", GameMain.currentProfile), 1f);
            this.currentPlayer.playerSystemSettings.screenRatio = Settings.ReadNumber(RuntimeServices.op_Addition("screenRatio", GameMain.currentProfile), 0);
            this.currentPlayer.playerSystemSettings.physicsLevel = Settings.ReadNumber(RuntimeServices.op_Addition("physicsLevel", GameMain.currentProfile), 5);
            this.currentPlayer.playerSystemSettings.autohideCenterMenu = Settings.ReadBoolean(RuntimeServices.op_Addition("autohidecentermenu", GameMain.currentProfile));
            // Unlike the reads above, these two pass no second argument to Settings.ReadNumber.
            this.currentPlayer.playerSystemSettings.lastPlayedLevel = Settings.ReadNumber(RuntimeServices.op_Addition("lastplayedlevel", GameMain.currentProfile));
            this.currentPlayer.playerSystemSettings.lastPlayedTheme = Settings.ReadNumber(RuntimeServices.op_Addition("lastplayedtheme", GameMain.currentProfile));
            // This needs a GameMain component on the same GameObject, because the result of
            // GetComponent is dereferenced straight away.
            if (((GameMain)(this.GetComponent(typeof(GameMain)))).activeGameScene)
            {
                // In a game scene, only the current level's entry in the last played theme's array
                // is touched. Themes 0 to 3 select the mines, indus, temple and bonus arrays, and
                // any other value touches none of them. The entry's name is reloaded but its time
                // is not, so the time keeps whatever the array already holds.
                if ((this.currentPlayer.playerSystemSettings.lastPlayedTheme == 0))
                {
                    // The key nests the level index before the profile. For example, level 3 of
                    // "Player1" gives "minesLevelName3Player1". GameMain.thisLevel must be a valid
                    // index into the array, or the access throws.
                    this.minesPlayerLevelTimes[GameMain.thisLevel].levelName = Settings.ReadString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("minesLevelName", GameMain.thisLevel), GameMain.currentProfile));
                    // The negated comparison catches any time below 1, such as an unset 0, and
                    // also NaN, because NaN >= 1 is false. Such a time is replaced with 999999.
                    if (!(this.minesPlayerLevelTimes[GameMain.thisLevel].levelTime >= 1))
                    {
                        this.minesPlayerLevelTimes[GameMain.thisLevel].levelTime = 999999;
                    }
                }
                else if ((this.currentPlayer.playerSystemSettings.lastPlayedTheme == 1))
                {
                    this.indusPlayerLevelTimes[GameMain.thisLevel].levelName = Settings.ReadString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("indusLevelName", GameMain.thisLevel), GameMain.currentProfile));
                    if (!(this.indusPlayerLevelTimes[GameMain.thisLevel].levelTime >= 1))
                    {
                        this.indusPlayerLevelTimes[GameMain.thisLevel].levelTime = 999999;
                    }
                }
                else if ((this.currentPlayer.playerSystemSettings.lastPlayedTheme == 2))
                {
                    this.templePlayerLevelTimes[GameMain.thisLevel].levelName = Settings.ReadString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("templeLevelName", GameMain.thisLevel), GameMain.currentProfile));
                    if (!(this.templePlayerLevelTimes[GameMain.thisLevel].levelTime >= 1))
                    {
                        this.templePlayerLevelTimes[GameMain.thisLevel].levelTime = 999999;
                    }
                }
                else if ((this.currentPlayer.playerSystemSettings.lastPlayedTheme == 3))
                {
                    this.bonusPlayerLevelTimes[GameMain.thisLevel].levelName = Settings.ReadString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("bonusLevelName", GameMain.thisLevel), GameMain.currentProfile));
                    if (!(this.bonusPlayerLevelTimes[GameMain.thisLevel].levelTime >= 1))
                    {
                        this.bonusPlayerLevelTimes[GameMain.thisLevel].levelTime = 999999;
                    }
                }
            }
            else
            {
                {
                    // Outside a game scene, every index of all four arrays gets its time reloaded
                    // from keys such as "minesLevelTime0Player1". The names are not reloaded here.
                    // Each array's length decides how many keys are read.
                    int i = 0;
                    for (; (i < UnityScript.Lang.Extensions.get_length(this.minesPlayerLevelTimes)); ++i)
                    {
                        this.minesPlayerLevelTimes[i].levelTime = Settings.ReadFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition("minesLevelTime", i), GameMain.currentProfile));
                        if (!(this.minesPlayerLevelTimes[i].levelTime >= 1))
                        {
                            this.minesPlayerLevelTimes[i].levelTime = 999999;
                        }
                    }
                }
                {
                    int i = 0;
                    for (; (i < UnityScript.Lang.Extensions.get_length(this.indusPlayerLevelTimes)); ++i)
                    {
                        this.indusPlayerLevelTimes[i].levelTime = Settings.ReadFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition("indusLevelTime", i), GameMain.currentProfile));
                        if (!(this.indusPlayerLevelTimes[i].levelTime >= 1))
                        {
                            this.indusPlayerLevelTimes[i].levelTime = 999999;
                        }
                    }
                }
                {
                    int i = 0;
                    for (; (i < UnityScript.Lang.Extensions.get_length(this.templePlayerLevelTimes)); ++i)
                    {
                        this.templePlayerLevelTimes[i].levelTime = Settings.ReadFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition("templeLevelTime", i), GameMain.currentProfile));
                        if (!(this.templePlayerLevelTimes[i].levelTime >= 1))
                        {
                            this.templePlayerLevelTimes[i].levelTime = 999999;
                        }
                    }
                }
                {
                    int i = 0;
                    for (; (i < UnityScript.Lang.Extensions.get_length(this.bonusPlayerLevelTimes)); ++i)
                    {
                        this.bonusPlayerLevelTimes[i].levelTime = Settings.ReadFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition("bonusLevelTime", i), GameMain.currentProfile));
                        if (!(this.bonusPlayerLevelTimes[i].levelTime >= 1))
                        {
                            this.bonusPlayerLevelTimes[i].levelTime = 999999;
                        }
                    }
                }
            }
            // TraceStats has an empty body in this class, so this flag only matters to an
            // override.
            if (this.traceStats)
            {
                this.TraceStats();
            }
        }
    }
    /// <summary>
    /// Writes the same profile-suffixed keys that ReadPlayerStats reads. Level times and names are
    /// not written here; SaveRecords and DeleteRecords handle those. It also refreshes the two
    /// unsuffixed keys, playerCode and currentProfile, before the single Settings.Save.
    /// </summary>
    public virtual void WritePlayerStats()
    {
        Settings.WriteString(RuntimeServices.op_Addition("profileName", GameMain.currentProfile), this.currentPlayer.profileName);
        Settings.WriteString(RuntimeServices.op_Addition("playerName", GameMain.currentProfile), this.currentPlayer.name);
        Settings.WriteNumber(RuntimeServices.op_Addition("lifes", GameMain.currentProfile), this.currentPlayer.lifes);
        Settings.WriteNumber(RuntimeServices.op_Addition("gold", GameMain.currentProfile), this.currentPlayer.gold);
        Settings.WriteNumber(RuntimeServices.op_Addition("level", GameMain.currentProfile), this.currentPlayer.level);
        Settings.WriteNumber(RuntimeServices.op_Addition("theme", GameMain.currentProfile), this.currentPlayer.theme);
        Settings.WriteString(RuntimeServices.op_Addition("levelstate", GameMain.currentProfile), this.currentPlayer.levelstate);
        Settings.WriteNumber(RuntimeServices.op_Addition("dynamite", GameMain.currentProfile), this.currentPlayer.inventory.dynamite);
        Settings.WriteNumber(RuntimeServices.op_Addition("pickAxe", GameMain.currentProfile), this.currentPlayer.inventory.pickaxe);
        Settings.WriteNumber(RuntimeServices.op_Addition("booster", GameMain.currentProfile), this.currentPlayer.inventory.booster);
        Settings.WriteNumber(RuntimeServices.op_Addition("goldmagnet", GameMain.currentProfile), this.currentPlayer.inventory.goldmagnet);
        Settings.WriteNumber(RuntimeServices.op_Addition("radio", GameMain.currentProfile), this.currentPlayer.inventory.radio);
        Settings.WriteNumber(RuntimeServices.op_Addition("timeStretch", GameMain.currentProfile), this.currentPlayer.inventory.timeStretch);
        Settings.WriteNumber(RuntimeServices.op_Addition("levelhint", GameMain.currentProfile), this.currentPlayer.inventory.levelhint);
        Settings.WriteFloat(RuntimeServices.op_Addition("soundfxvolume", GameMain.currentProfile), this.currentPlayer.playerSystemSettings.soundfxVolume);
        Settings.WriteFloat(RuntimeServices.op_Addition("musicvolume", GameMain.currentProfile), this.currentPlayer.playerSystemSettings.musicVolume);
        Settings.WriteNumber(RuntimeServices.op_Addition("preferedcampos", GameMain.currentProfile), this.currentPlayer.playerSystemSettings.preferedCamPos);
        Settings.WriteNumber(RuntimeServices.op_Addition("detailsetting", GameMain.currentProfile), this.currentPlayer.playerSystemSettings.detailSetting);
        Settings.WriteNumber(RuntimeServices.op_Addition("qualitydetails", GameMain.currentProfile), this.currentPlayer.playerSystemSettings.qualityDetails);
        Settings.WriteNumber(RuntimeServices.op_Addition("camviewdistance", GameMain.currentProfile), this.currentPlayer.playerSystemSettings.camViewDistance);
        Settings.WriteNumber(RuntimeServices.op_Addition("aircontrol", GameMain.currentProfile), this.currentPlayer.playerSystemSettings.airControl);
        Settings.WriteFloat(RuntimeServices.op_Addition("buttonsSize", GameMain.currentProfile), this.currentPlayer.playerSystemSettings.buttonsSize);
        Settings.WriteFloat(RuntimeServices.op_Addition("leverSize", GameMain.currentProfile), this.currentPlayer.playerSystemSettings.leverSize);
        Settings.WriteNumber(RuntimeServices.op_Addition("screenRatio", GameMain.currentProfile), this.currentPlayer.playerSystemSettings.screenRatio);
        Settings.WriteNumber(RuntimeServices.op_Addition("physicsLevel", GameMain.currentProfile), this.currentPlayer.playerSystemSettings.physicsLevel);
        Settings.WriteBoolean(RuntimeServices.op_Addition("autohidecentermenu", GameMain.currentProfile), this.currentPlayer.playerSystemSettings.autohideCenterMenu);
        Settings.WriteNumber(RuntimeServices.op_Addition("lastplayedlevel", GameMain.currentProfile), this.currentPlayer.playerSystemSettings.lastPlayedLevel);
        Settings.WriteNumber(RuntimeServices.op_Addition("lastplayedtheme", GameMain.currentProfile), this.currentPlayer.playerSystemSettings.lastPlayedTheme);
        // Stamping the device id here is what lets the next ReadPlayerStats pass its playerCode
        // check instead of starting DeleteRecords.
        Settings.WriteString("playerCode", UnityEngine.SystemInfo.deviceUniqueIdentifier);
        // GetCurrentProfile reads this unsuffixed key to learn which profile was active when the
        // last write happened.
        Settings.WriteString("currentProfile", GameMain.currentProfile);
        Settings.Save();
        if (this.traceStats)
        {
            this.TraceStats();
        }
    }
    /// <summary>
    /// Persists only the entry at GameMain.thisLevel in the array picked by lastPlayedTheme, using
    /// the same key scheme that ReadPlayerStats reads. The caller must have updated that array
    /// entry first. A theme outside 0 to 3 writes nothing, but Settings.Save still runs.
    /// </summary>
    public virtual void SaveRecords()
    {
        if ((this.currentPlayer.playerSystemSettings.lastPlayedTheme == 0))
        {
            Settings.WriteFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition("minesLevelTime", GameMain.thisLevel), GameMain.currentProfile), this.minesPlayerLevelTimes[GameMain.thisLevel].levelTime);
            Settings.WriteString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("minesLevelName", GameMain.thisLevel), GameMain.currentProfile), this.minesPlayerLevelTimes[GameMain.thisLevel].levelName);
        }
        else if ((this.currentPlayer.playerSystemSettings.lastPlayedTheme == 1))
        {
            Settings.WriteFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition("indusLevelTime", GameMain.thisLevel), GameMain.currentProfile), this.indusPlayerLevelTimes[GameMain.thisLevel].levelTime);
            Settings.WriteString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("indusLevelName", GameMain.thisLevel), GameMain.currentProfile), this.indusPlayerLevelTimes[GameMain.thisLevel].levelName);
        }
        else if ((this.currentPlayer.playerSystemSettings.lastPlayedTheme == 2))
        {
            Settings.WriteFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition("templeLevelTime", GameMain.thisLevel), GameMain.currentProfile), this.templePlayerLevelTimes[GameMain.thisLevel].levelTime);
            Settings.WriteString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("templeLevelName", GameMain.thisLevel), GameMain.currentProfile), this.templePlayerLevelTimes[GameMain.thisLevel].levelName);
        }
        else if ((this.currentPlayer.playerSystemSettings.lastPlayedTheme == 3))
        {
            Settings.WriteFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition("bonusLevelTime", GameMain.thisLevel), GameMain.currentProfile), this.bonusPlayerLevelTimes[GameMain.thisLevel].levelTime);
            Settings.WriteString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("bonusLevelName", GameMain.thisLevel), GameMain.currentProfile), this.bonusPlayerLevelTimes[GameMain.thisLevel].levelName);
        }
        Settings.Save();
    }
    /// <summary>
    /// Overwrites every stored level time of the current profile with 99999, one key per array
    /// index. Level names are left as they are. Because 99999 is at least 1, a later
    /// ReadPlayerStats keeps it as is rather than turning it into 999999.
    /// </summary>
    public virtual IEnumerator DeleteRecords()
    {
        {
            int i = 0;
            for (; (i < UnityScript.Lang.Extensions.get_length(this.minesPlayerLevelTimes)); ++i)
            {
                Settings.WriteFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition("minesLevelTime", i), GameMain.currentProfile), 99999);
            }
        }
        {
            int i = 0;
            for (; (i < UnityScript.Lang.Extensions.get_length(this.indusPlayerLevelTimes)); ++i)
            {
                Settings.WriteFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition("indusLevelTime", i), GameMain.currentProfile), 99999);
            }
        }
        {
            int i = 0;
            for (; (i < UnityScript.Lang.Extensions.get_length(this.templePlayerLevelTimes)); ++i)
            {
                Settings.WriteFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition("templeLevelTime", i), GameMain.currentProfile), 99999);
            }
        }
        {
            int i = 0;
            for (; (i < UnityScript.Lang.Extensions.get_length(this.bonusPlayerLevelTimes)); ++i)
            {
                Settings.WriteFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition("bonusLevelTime", i), GameMain.currentProfile), 99999);
            }
        }
        // The stamp lets the ReadPlayerStats below pass its playerCode check.
        Settings.WriteString("playerCode", UnityEngine.SystemInfo.deviceUniqueIdentifier);
        Settings.Save();
        UnityEngine.MonoBehaviour.print("Records Deleted");
        // After the half-second pause, a confirmDifficulty instance is spawned at a fixed position
        // with this object's rotation. The profile is then read again.
        yield return new UnityEngine.WaitForSeconds(0.5f);
        UnityEngine.Object.Instantiate(this.confirmDifficulty, new UnityEngine.Vector3(-0.1f, -1f, 2f), this.transform.rotation);
        // The stamp written above now matches this device, so this read loads the profile instead
        // of starting DeleteRecords again.
        this.ReadPlayerStats();
    }
    /// <summary>
    /// Switches to profile "Player" + profile. For example, passing "2" selects "Player2". While
    /// busy is true, a call does nothing and ends at once. The whole switch takes at least 1.9
    /// seconds of waits before busy is cleared.
    /// </summary>
    public virtual IEnumerator SetProfile(string profile)
    {
        if (!this.busy)
        {
            this.busy = true;
            // The old profile is saved while GameMain.currentProfile still names it. Doing this
            // after the switch would write the old data under the new profile's keys.
            this.WritePlayerStats();
            yield return new UnityEngine.WaitForSeconds(1f);
            GameMain.currentProfile = RuntimeServices.op_Addition("Player", profile);
            string newProfile = Settings.ReadString(RuntimeServices.op_Addition("profileName", GameMain.currentProfile));
            UnityEngine.MonoBehaviour.print(newProfile);
            // A profile counts as existing only when its stored profileName begins with "Player".
            // Earlier WritePlayerStats calls store names of the form "Player" + number.
            if (!newProfile.StartsWith("Player"))
            {
                UnityEngine.MonoBehaviour.print("new profile !!!!");
                // A new profile gets fresh playerStats, inventory and settings objects. For "2",
                // profileName is set to "Player2" and the display name to "Player 2".
                this.currentPlayer = new playerStats();
                this.currentPlayer.inventory = new inventory();
                this.currentPlayer.playerSystemSettings = new playerSystemSettings();
                this.currentPlayer.profileName = RuntimeServices.op_Addition("Player", profile);
                this.currentPlayer.name = RuntimeServices.op_Addition("Player ", profile);
            }
            else
            {
                UnityEngine.MonoBehaviour.print("existing profile loaded");
                // ReadPlayerStats overwrites this profileName with the stored value whenever its
                // playerCode check passes.
                this.currentPlayer.profileName = RuntimeServices.op_Addition("Player", profile);
                this.ReadPlayerStats();
            }
            ((ProfilesInventory)(UnityEngine.GameObject.Find("ProfilesMenu/ProfilesSettingsMenu/ProfilesInventory").GetComponent(typeof(ProfilesInventory)))).ShowInv();
            yield return new UnityEngine.WaitForSeconds(0.3f);
            // This second write stores the new profile under its own keys and points the
            // unsuffixed currentProfile key at it. Once it is stored, a fresh profile's
            // profileName begins with "Player", so a later switch treats it as existing.
            this.WritePlayerStats();
            yield return new UnityEngine.WaitForSeconds(0.3f);
            yield return new UnityEngine.WaitForSeconds(0.3f);
            yield return new UnityEngine.WaitForSeconds(0.3f);
            // busy is cleared only after the extra 0.9 seconds of waits, so a call made during
            // that time is still dropped.
            this.busy = false;
        }
    }
    /// <summary>
    /// Reads the active profile saved by WritePlayerStats, for example "Player3", and strips
    /// "Player" to get "3". In the scene with index 1, it hides all four ActiveProfile markers and
    /// then shows only "ProfilesMenu/ProfileButton3/ActiveProfile3". It returns the full "Player3"
    /// string, not the number.
    /// </summary>
    public virtual string GetCurrentProfile()
    {
        string currentProfile = Settings.ReadString("currentProfile");
        string profileNumber = currentProfile.Replace("Player", string.Empty);
        if ((UnityEngine.Application.loadedLevel == 1))
        {
            UnityEngine.GameObject.Find("ProfilesMenu/ProfileButton1/ActiveProfile1").renderer.enabled = false;
            UnityEngine.GameObject.Find("ProfilesMenu/ProfileButton2/ActiveProfile2").renderer.enabled = false;
            UnityEngine.GameObject.Find("ProfilesMenu/ProfileButton3/ActiveProfile3").renderer.enabled = false;
            UnityEngine.GameObject.Find("ProfilesMenu/ProfileButton4/ActiveProfile4").renderer.enabled = false;
            UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("ProfilesMenu/ProfileButton", profileNumber), "/ActiveProfile"), profileNumber)).renderer.enabled = true;
        }
        return currentProfile;
    }
    /// <summary>
    /// Reads the playerName keys of profiles 1 to 4, which use the same "playerName" + profile
    /// format that WritePlayerStats writes. Each name is shown on its button in upper case, cut to
    /// 8 characters; for example, "Dragonslayer" becomes "DRAGONSL". A null or empty name leaves
    /// that button's text unchanged.
    /// </summary>
    public virtual void GetProfilesNames()
    {
        string namep1 = Settings.ReadString("playerNamePlayer1");
        string namep2 = Settings.ReadString("playerNamePlayer2");
        string namep3 = Settings.ReadString("playerNamePlayer3");
        string namep4 = Settings.ReadString("playerNamePlayer4");
        if (!string.IsNullOrEmpty(namep1))
        {
            namep1 = namep1.ToUpper();
            if (namep1.Length > 8)
            {
                namep1 = namep1.Substring(0, 8);
            }
            ((UnityEngine.TextMesh)(UnityEngine.GameObject.Find("ProfilesMenu/ProfileButton1/Player1").GetComponent(typeof(UnityEngine.TextMesh)))).text = namep1;
        }
        if (!string.IsNullOrEmpty(namep2))
        {
            namep2 = namep2.ToUpper();
            if (namep2.Length > 8)
            {
                namep2 = namep2.Substring(0, 8);
            }
            ((UnityEngine.TextMesh)(UnityEngine.GameObject.Find("ProfilesMenu/ProfileButton2/Player2").GetComponent(typeof(UnityEngine.TextMesh)))).text = namep2;
        }
        if (!string.IsNullOrEmpty(namep3))
        {
            namep3 = namep3.ToUpper();
            if (namep3.Length > 8)
            {
                namep3 = namep3.Substring(0, 8);
            }
            ((UnityEngine.TextMesh)(UnityEngine.GameObject.Find("ProfilesMenu/ProfileButton3/Player3").GetComponent(typeof(UnityEngine.TextMesh)))).text = namep3;
        }
        if (!string.IsNullOrEmpty(namep4))
        {
            namep4 = namep4.ToUpper();
            if (namep4.Length > 8)
            {
                namep4 = namep4.Substring(0, 8);
            }
            ((UnityEngine.TextMesh)(UnityEngine.GameObject.Find("ProfilesMenu/ProfileButton4/Player4").GetComponent(typeof(UnityEngine.TextMesh)))).text = namep4;
        }
    }
    /// <summary>
    /// Resets the current profile. Defaults are written under the current profile's keys before the
    /// names are set, so the stored profileName and playerName are whatever a fresh playerStats
    /// holds. The "PlayerN" and "Player N" names exist only in memory at first. DeleteRecords then
    /// overwrites the level times and reads the profile again.
    /// </summary>
    public virtual void DeleteProfile()
    {
        string profileNumber = GameMain.currentProfile.Replace("Player", string.Empty);
        this.currentPlayer = new playerStats();
        this.currentPlayer.inventory = new inventory();
        this.currentPlayer.playerSystemSettings = new playerSystemSettings();
        this.WritePlayerStats();
        UnityEngine.MonoBehaviour.print("Profile Deleted");
        this.currentPlayer.profileName = RuntimeServices.op_Addition("Player", profileNumber);
        this.currentPlayer.name = RuntimeServices.op_Addition("Player ", profileNumber);
        ((ProfilesInventory)(UnityEngine.GameObject.Find("ProfilesMenu/ProfilesSettingsMenu/ProfilesInventory").GetComponent(typeof(ProfilesInventory)))).ShowInv();
        this.StartCoroutine_Auto(this.DeleteRecords());
    }
    /// <summary>
    /// Called from both ReadPlayerStats and WritePlayerStats when traceStats is true, and it does
    /// nothing in this class.
    /// </summary>
    public virtual void TraceStats()
    {
    }
    public virtual void Main()
    {
    }
    /// <summary>
    /// This holds the live profile that ReadPlayerStats fills and WritePlayerStats saves.
    /// SetProfile and DeleteProfile replace it with a new object.
    /// </summary>
    public playerStats currentPlayer;
    public playerStats currentLevel;
    public awardBonusTime[] minesBonusTimes;
    public awardBonusTime[] indusBonusTimes;
    public awardBonusTime[] templeBonusTimes;
    public awardBonusTime[] bonusBonusTimes;
    public awardBonusTime[] minesBonusTimesPro;
    public awardBonusTime[] indusBonusTimesPro;
    public awardBonusTime[] templeBonusTimesPro;
    public awardBonusTime[] bonusBonusTimesPro;
    /// <summary>
    /// The four level-time arrays, one per theme, are indexed by level number, and
    /// GameMain.thisLevel selects the current entry. A time of 999999 comes from ReadPlayerStats
    /// replacing any time below 1, while 99999 comes from DeleteRecords.
    /// </summary>
    public levelTimes[] minesPlayerLevelTimes;
    public levelTimes[] indusPlayerLevelTimes;
    public levelTimes[] templePlayerLevelTimes;
    public levelTimes[] bonusPlayerLevelTimes;
    /// <summary>
    /// This is set for the duration of SetProfile, so overlapping profile switches are ignored.
    /// </summary>
    private bool busy;
    public bool traceStats;
    /// <summary>
    /// This is instantiated by DeleteRecords after the level times are overwritten and saved.
    /// </summary>
    public UnityEngine.Transform confirmDifficulty;
}
