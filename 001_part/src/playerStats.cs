/// <summary>
/// Plain serializable data holders for a player's saved profile: stats, inventory counts, system
/// settings, award time thresholds and recorded level times. They carry only field defaults and no
/// behaviour.
/// </summary>
[System.Serializable]
public class playerStats {
	public string profileName = "Player1";
	public string name = "Player";
	public int lifes = 10;
	public int gold = 500;
	public int level = 2;
	public int theme;
	public string levelstate = "locked";
	
	/// <summary>
	/// These nested objects are not created here, so inventory and playerSystemSettings start null
	/// unless a serializer or caller fills them.
	/// </summary>
	public inventory inventory;
	public playerSystemSettings playerSystemSettings;
}

[System.Serializable]
public class inventory {
	public int dynamite = 5;
	public int pickaxe = 10;
	public int booster = 3;
	public int goldmagnet = 2;
	public int levelhint = 10;
	public int radio;
	public int timeStretch;
}

[System.Serializable]
public class playerSystemSettings {
	public float soundfxVolume = 1;
	public float musicVolume = 1;
	public int preferedCamPos;
	public int detailSetting = 2;
	public int qualityDetails = 2;
	public int camViewDistance = 350;
	public int airControl = 7;
	public float buttonsSize = 1;
	public float leverSize = 1;
	public int screenRatio;
	public int physicsLevel;
	public bool autohideCenterMenu = true;
	public int lastPlayedLevel = 1;
	public int lastPlayedTheme;
	public string playerCode;
}

[System.Serializable]
public class awardBonusTime {
	/// <summary>
	/// The three award thresholds are whole numbers, unlike levelTime below, which is a float.
	/// </summary>
	public int bronzeTime;
	public int silverTime;
	public int goldTime;
}

[System.Serializable]
public class levelTimes {
	public float levelTime;
	public string levelName;	
}
