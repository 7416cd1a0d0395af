/// <summary>
/// Fills on-screen text meshes with a summary of the current profile. ShowInv looks up PlayerMain
/// on the object named SYSTEM and reads its current player and current level. Most counts shown are
/// the player's stored value plus the current level's value. It then writes the profile number,
/// name, level theme with level number, and difficulty.
/// </summary>
[System.Serializable]
public class ProfilesInventory : UnityEngine.MonoBehaviour {
	public PlayerMain playerMain;
	/// <summary>
	/// ShowInv writes to indices 0 through 12, so this array needs at least 13 entries.
	/// </summary>
	public UnityEngine.TextMesh[] invText;

	public ProfilesInventory() { }
	public virtual void ShowInv()
	{
		// PlayerMain is looked up again on every call, overwriting any value assigned in the
		// inspector.
		playerMain =  (PlayerMain) UnityEngine.GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
		string profileNumber = GameMain.currentProfile;
		// A profile id like "Player2" becomes "2", shown below as "PLAYER 2 PROFILE".
		profileNumber = profileNumber.Replace("Player", string.Empty);
		// For example, 3 stored lives plus 1 from the level shows "X 4". Gold on the next line
		// uses the player's value only.
		invText[0].text = System.String.Concat("X ", playerMain.currentPlayer.lifes + playerMain.currentLevel.lifes);
		invText[1].text = System.String.Concat("X ", playerMain.currentPlayer.gold);
		invText[2].text = System.String.Concat("X ", playerMain.currentPlayer.inventory.pickaxe + playerMain.currentLevel.inventory.pickaxe);
		invText[3].text = System.String.Concat("X ", playerMain.currentPlayer.inventory.dynamite + playerMain.currentLevel.inventory.dynamite);
		invText[4].text = System.String.Concat("X ", playerMain.currentPlayer.inventory.booster + playerMain.currentLevel.inventory.booster);
		invText[5].text = System.String.Concat("X ", playerMain.currentPlayer.inventory.goldmagnet + playerMain.currentLevel.inventory.goldmagnet);
		invText[6].text = System.String.Concat("X ", playerMain.currentPlayer.inventory.timeStretch + playerMain.currentLevel.inventory.timeStretch);
		invText[7].text = System.String.Concat("X ", playerMain.currentPlayer.inventory.levelhint + playerMain.currentLevel.inventory.levelhint);
		invText[8].text = System.String.Concat("X ", playerMain.currentPlayer.inventory.radio + playerMain.currentLevel.inventory.radio);
		invText[9].text = System.String.Concat(System.String.Concat("PLAYER ", profileNumber), " PROFILE");
		invText[10].text = System.String.Concat("Name: ", playerMain.currentPlayer.name);
		// Themes 0 to 3 map to Mines, Industrial, Temple and Bonus. Any other theme keeps this
		// Temple default.
		string levelName = "Temple Level ";
		if(playerMain.currentPlayer.theme == 0)
		{
			levelName = "Mines Level ";
		}
		else
		{
			if(playerMain.currentPlayer.theme == 1)
			{
				levelName = "Industrial Level ";
			}
			else
			{
				if(playerMain.currentPlayer.theme == 2)
				{
					levelName = "Temple Level ";
				}
				else
				{
					if(playerMain.currentPlayer.theme == 3)
					{
						levelName = "Bonus Level ";
					}
				}
			}
		}
		
		// For example, theme 1 and level 5 give "Level: Industrial Level 5".
		levelName = System.String.Concat(levelName, playerMain.currentPlayer.level);
		invText[11].text = System.String.Concat("Level: ", levelName);
		string difficultyText = "Pro !";
		// Only physicsLevel 0 shows Easy. Every other value shows "Pro !".
		if(playerMain.currentPlayer.playerSystemSettings.physicsLevel == 0)
		{
			difficultyText = "Easy";
		}
		else
		{
			difficultyText = "Pro !";
		}
		
		invText[12].text = System.String.Concat("Difficulty: ", difficultyText);
	}
	public virtual void Main() { }
}
