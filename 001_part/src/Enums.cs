/*
 * Declares serializable enums for scroll axes, option settings and pickup kinds; the trailing
 * comments on optionType give each entry's integer value, starting at 0.
 */
using UnityEngine;

[System.Serializable]
public enum ScrollDirection
{
    Horizontal,
    Vertical,
}

[System.Serializable]
public enum optionType
{
    SoundFx,    //0
    MusicVol,   //1
    CamViewDist, //2
    PrefCam,     //3
    qualityDetail,   //4
    AirControl,  //5
    buttonsSize,    //6
    leverSize,       //7
    screenRatio,    //8
    physicsLevel,   //9
    detailSetting,  //10
}

[System.Serializable]
public enum pickupType
{
	gold,
	dynamite,
    pickaxe,
    goldmagnet,
    extraLife,
	booster,
	levelhint,
	radio,
	timeStretch,
	empty
}
