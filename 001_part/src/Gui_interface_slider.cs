/*
 * Drives a settings slider: it loads a stored player setting into inputValue, snaps it to steps in
 * resultValue, and places the pointer along the slider. It also maps the result to exportValue and
 * a label. Start reads the setting chosen by optionType from the PlayerMain on the object named
 * SYSTEM. It arms the tick sound only after a further delay, so loading does not trigger it.
 * Update recomputes everything each frame from inputValue.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class Gui_interface_slider : MonoBehaviour {

    public float inputValue;
    public int optionType;
    /// <summary>
    /// Number of divisions; resultValue snaps to multiples of 1/steps.
    /// </summary>
    public float steps = 10f;
    public float sliderlength = 0.3f;
    public float resultValue = 0.1f;
    public float minVal;
    public float maxVal = 1f;
    /// <summary>
    /// exportValue is resultValue * exportProd + exportAd.
    /// </summary>
    public float exportProd = 1f;
    public float exportAd;
    public float exportValue;
    public GameObject myPointer;
    public TextMesh myValuetext;
    public float myValueTextProd = 1f;
    public float myValueTextAd;
    public string fronttext;
    public string backtext;
    public bool updateText = true;
    public bool playSound;

    /// <summary>
    /// exportValue at the time of the last tick; any change from it plays the sound again.
    /// </summary>
    private float last;

    IEnumerator Start() {
        yield return new WaitForSeconds(0.3f);

        // Volumes load directly; the other options undo exportValue's mapping, so exportProd must
        // not be zero.
        if (optionType == 0) //soundfx
            inputValue = ((PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))).currentPlayer.playerSystemSettings.soundfxVolume;
        else if (optionType == 1) //music
            inputValue = ((PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))).currentPlayer.playerSystemSettings.musicVolume;
        else if (optionType == 2) //camera distance
            inputValue = (((PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))).currentPlayer.playerSystemSettings.camViewDistance - exportAd) / exportProd;
        else if (optionType == 3) //camera position
            inputValue = (((PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))).currentPlayer.playerSystemSettings.preferedCamPos - exportAd) / exportProd;
        else if (optionType == 4) //quality
            inputValue = (((PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))).currentPlayer.playerSystemSettings.qualityDetails - exportAd) / exportProd;
        else if (optionType == 5) //air control
            inputValue = (((PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))).currentPlayer.playerSystemSettings.airControl - exportAd) / exportProd;
        else if (optionType == 6) //buttonsSize control
            inputValue = (((PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))).currentPlayer.playerSystemSettings.buttonsSize - exportAd) / exportProd;
        else if (optionType == 7) //leverSize control
            inputValue = (((PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))).currentPlayer.playerSystemSettings.leverSize - exportAd) / exportProd;
        else if (optionType == 8) //screenRatio control
            inputValue = (((PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))).currentPlayer.playerSystemSettings.screenRatio - exportAd) / exportProd;
        else if (optionType == 9) //physicsLevel control
            inputValue = (((PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))).currentPlayer.playerSystemSettings.physicsLevel - exportAd) / exportProd;
        else if (optionType == 10) //detailSetting control
            inputValue = (((PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))).currentPlayer.playerSystemSettings.detailSetting - exportAd) / exportProd;


        // last is set to the loaded value here, so the first frame after arming stays silent.
        yield return new WaitForSeconds(0.5f);
        last = exportValue;
        playSound = true;
    }
	
    void Update() {
        // For example, inputValue 0.34 with steps 10 rounds 3.4 to 3, giving 0.3.
        this.resultValue = Mathf.Round(inputValue * steps) / steps;

        // Input below minVal forces 0 and input above maxVal forces 1, not minVal or maxVal
        // themselves.
        if (inputValue < minVal)
            this.resultValue = 0;
        if (inputValue > maxVal)
            this.resultValue = 1;

        Vector3 pointerPos = myPointer.transform.localPosition;
        // Centres the slider on the pointer's z: with length 0.3, result 0 sits at +0.15 and
        // result 1 at -0.15.
        pointerPos.z = (sliderlength / 2) - (sliderlength * this.resultValue);
        myPointer.transform.localPosition = pointerPos;

        // For example, exportProd 20 and exportAd 5 turn 0.3 into 11, and Start's inverse maps a
        // stored 11 back to 0.3.
        exportValue = (this.resultValue * exportProd + exportAd);

        if ((playSound) && (exportValue != last)) {
            SoundFX.play(16, 1.0f);
            last = exportValue;
        }

        // The label shows a second linear map of exportValue between fronttext and backtext;
        // exportValue 0.3 with myValueTextProd 100 and myValueTextAd 0 reads 30.
        if (updateText)
            myValuetext.text = fronttext + (exportValue * myValueTextProd + myValueTextAd) + backtext;
    }
}
