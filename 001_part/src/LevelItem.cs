/*
 * Sets up one level entry: it labels the level, lights bronze, silver and gold markers from the
 * player's recorded time, and each frame picks a locked, unlockable or unlocked look. All its data
 * comes from the PlayerMain on the object named SYSTEM. myTheme chooses among four sets of time
 * tables, and the physics level chooses between the normal and Pro limits.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class LevelItem : MonoBehaviour {

    public int myLevel;
    public int myTheme;

    private PlayerMain playerMain;

    /// <summary>
    /// Overwritten in Start with myLevel * 100, so level 5 gets 500.
    /// </summary>
    public int levelPrice = 500;

    public TextMesh levelText;
    public TextMesh stateText;
    /// <summary>
    /// Indexed 0 locked, 1 unlockable, 2 unlocked, so at least three materials are needed.
    /// </summary>
    public Material[] stateDisplay;
    /// <summary>
    /// Bronze, silver and gold markers in that order; Start only ever switches them on, never off.
    /// </summary>
    public Transform[] awards;

    void Start() {
        playerMain = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));

        levelText.text = "Level " + myLevel.ToString();
        levelPrice = myLevel * 100;

        // Each marker is checked on its own, and a time at or under its limit lights it. Every
        // table is indexed by myLevel, so each must be longer than myLevel. A myTheme outside 0..3
        // lights no markers.
        if (myTheme == 0) {
            // physicsLevel 0 uses the normal limits; any other value uses the Pro tables.
            if (playerMain.currentPlayer.playerSystemSettings.physicsLevel == 0) {
                if (playerMain.minesPlayerLevelTimes[myLevel].levelTime <= playerMain.minesBonusTimes[myLevel].bronzeTime) 
                    awards[0].renderer.enabled = true;
                if (playerMain.minesPlayerLevelTimes[myLevel].levelTime <= playerMain.minesBonusTimes[myLevel].silverTime)
                    awards[1].renderer.enabled = true;
                if (playerMain.minesPlayerLevelTimes[myLevel].levelTime <= playerMain.minesBonusTimes[myLevel].goldTime)
                    awards[2].renderer.enabled = true;
            } else {
                if (playerMain.minesPlayerLevelTimes[myLevel].levelTime <= playerMain.minesBonusTimesPro[myLevel].bronzeTime) 
                    awards[0].renderer.enabled = true;
                if (playerMain.minesPlayerLevelTimes[myLevel].levelTime <= playerMain.minesBonusTimesPro[myLevel].silverTime)
                    awards[1].renderer.enabled = true;
                if (playerMain.minesPlayerLevelTimes[myLevel].levelTime <= playerMain.minesBonusTimesPro[myLevel].goldTime)
                    awards[2].renderer.enabled = true;
            }
        } else if (myTheme == 1) {
            if (playerMain.currentPlayer.playerSystemSettings.physicsLevel == 0) {
                if (playerMain.indusPlayerLevelTimes[myLevel].levelTime <= playerMain.indusBonusTimes[myLevel].bronzeTime) 
                    awards[0].renderer.enabled = true;
                if (playerMain.indusPlayerLevelTimes[myLevel].levelTime <= playerMain.indusBonusTimes[myLevel].silverTime)
                    awards[1].renderer.enabled = true;
                if (playerMain.indusPlayerLevelTimes[myLevel].levelTime <= playerMain.indusBonusTimes[myLevel].goldTime)
                    awards[2].renderer.enabled = true;
            } else {
                if (playerMain.indusPlayerLevelTimes[myLevel].levelTime <= playerMain.indusBonusTimesPro[myLevel].bronzeTime) 
                    awards[0].renderer.enabled = true;
                if (playerMain.indusPlayerLevelTimes[myLevel].levelTime <= playerMain.indusBonusTimesPro[myLevel].silverTime)
                    awards[1].renderer.enabled = true;
                if (playerMain.indusPlayerLevelTimes[myLevel].levelTime <= playerMain.indusBonusTimesPro[myLevel].goldTime)
                    awards[2].renderer.enabled = true;
            }
        } else if (myTheme == 2) {
            if (playerMain.currentPlayer.playerSystemSettings.physicsLevel == 0) {
                if (playerMain.templePlayerLevelTimes[myLevel].levelTime <= playerMain.templeBonusTimes[myLevel].bronzeTime) 
                    awards[0].renderer.enabled = true;
                if (playerMain.templePlayerLevelTimes[myLevel].levelTime <= playerMain.templeBonusTimes[myLevel].silverTime)
                    awards[1].renderer.enabled = true;
                if (playerMain.templePlayerLevelTimes[myLevel].levelTime <= playerMain.templeBonusTimes[myLevel].goldTime)
                    awards[2].renderer.enabled = true;
            } else {
                if (playerMain.templePlayerLevelTimes[myLevel].levelTime <= playerMain.templeBonusTimesPro[myLevel].bronzeTime) 
                    awards[0].renderer.enabled = true;
                if (playerMain.templePlayerLevelTimes[myLevel].levelTime <= playerMain.templeBonusTimesPro[myLevel].silverTime)
                    awards[1].renderer.enabled = true;
                if (playerMain.templePlayerLevelTimes[myLevel].levelTime <= playerMain.templeBonusTimesPro[myLevel].goldTime)
                    awards[2].renderer.enabled = true;
            }
        } else if (myTheme == 3) {
            if (playerMain.currentPlayer.playerSystemSettings.physicsLevel == 0) {
                if (playerMain.bonusPlayerLevelTimes[myLevel].levelTime <= playerMain.bonusBonusTimes[myLevel].bronzeTime) 
                    awards[0].renderer.enabled = true;
                if (playerMain.bonusPlayerLevelTimes[myLevel].levelTime <= playerMain.bonusBonusTimes[myLevel].silverTime)
                    awards[1].renderer.enabled = true;
                if (playerMain.bonusPlayerLevelTimes[myLevel].levelTime <= playerMain.bonusBonusTimes[myLevel].goldTime)
                    awards[2].renderer.enabled = true;
            } else {
                if (playerMain.bonusPlayerLevelTimes[myLevel].levelTime <= playerMain.bonusBonusTimesPro[myLevel].bronzeTime) 
                    awards[0].renderer.enabled = true;
                if (playerMain.bonusPlayerLevelTimes[myLevel].levelTime <= playerMain.bonusBonusTimesPro[myLevel].silverTime)
                    awards[1].renderer.enabled = true;
                if (playerMain.bonusPlayerLevelTimes[myLevel].levelTime <= playerMain.bonusBonusTimesPro[myLevel].goldTime)
                    awards[2].renderer.enabled = true;
            }
        }
    }

    void Update() {
        // These checks run in order and a later match overwrites an earlier one, so the last true
        // case decides the text, collider and material.
        if (playerMain.currentPlayer.level < myLevel) {
            stateText.text = "Locked";
            // A locked item has its collider off, so collider-based hits cannot reach it.
            transform.collider.enabled = false;
            transform.renderer.material = stateDisplay[0];
        }

        if (playerMain.currentPlayer.level >= myLevel) {
            stateText.text = "Unlocked";
            transform.collider.enabled = true;
            transform.renderer.material = stateDisplay[2];
        }

        // When levelstate is "unlockable", the level just after the player's shows "Unlock this";
        // player level 3 makes level 4 show it.
        if ((playerMain.currentPlayer.levelstate == "unlockable") && ((playerMain.currentPlayer.level + 1) == myLevel)) {
            stateText.text = "Unlock this";
            transform.collider.enabled = true;
            transform.renderer.material = stateDisplay[1];
        }

        // A player theme above myTheme unlocks every item of that theme whatever its level. For
        // example, player level 3, levelstate "unlockable" and theme 1 turn item 4 of theme 0
        // first Locked, then "Unlock this", then finally Unlocked.
        if ((playerMain.currentPlayer.theme - 1) >= myTheme) {
            stateText.text = "Unlocked";
            transform.collider.enabled = true;
            transform.renderer.material = stateDisplay[2];
        }
    }
}
