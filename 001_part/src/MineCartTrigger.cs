using UnityEngine;
using System.Collections;

/// <summary>
/// The cart's trigger handler, on MineCart: collects gold, opens bonus crates, throws fence
/// switches, starts and stops the traps it passes, and ends the round at the finish.
/// </summary>
[System.Serializable]
public class MineCartTrigger : MonoBehaviour
{
	/// <summary>
	/// The gold counter's particles, which burst at each pickup.
	/// </summary>
	public ParticleSystem goldBurst;
	public float burstTime = 0.3f;
	public float pileBurstTime = 0.8f;
	/// <summary>
	/// The results screen shown at the finish.
	/// </summary>
	public Transform roundFinisher;

	private GameMain gameMain;
	private PlayerMain playerMain;

	public virtual void Start()
	{
		gameMain = (GameMain)GameObject.Find("SYSTEM").GetComponent(typeof(GameMain));
		playerMain = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
	}

	public virtual void OnTriggerEnter(Collider hit)
	{
		// Every trap component on the object answers; other objects ignore it.
		hit.gameObject.SendMessage("TrapStart", SendMessageOptions.DontRequireReceiver);

		if(hit.tag == "Gold" || hit.tag == "GoldPile")
			CollectGold(hit);

		BonusSpawn bonus = (BonusSpawn)hit.GetComponent(typeof(BonusSpawn));
		if(bonus)
			bonus.StartCoroutine(bonus.SpawnBonus());

		ElectricFenceTrigger fenceSwitch = (ElectricFenceTrigger)hit.GetComponent(typeof(ElectricFenceTrigger));
		if(fenceSwitch)
			fenceSwitch.StartCoroutine(fenceSwitch.ExecuteSwitch());

		// A tutorial's finish is TutorialController's.
		if(hit.tag == "Finish" && gameMain.currentLevelSettings.thisTheme > -10)
			FinishRound(hit);
	}

	public virtual void OnTriggerExit(Collider hit)
	{
		hit.gameObject.SendMessage("TrapStop", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Adds a Gold nugget or a GoldPile to the level's gold and removes it, as GoldMagnet does.
	/// </summary>
	private void CollectGold(Collider hit)
	{
		if(hit.tag == "Gold")
		{
			playerMain.currentLevel.gold = playerMain.currentLevel.gold + 1;
			SoundFX.play(0, 1);
			StartCoroutine(BurstGold(false));
		}
		else
		{
			// Random.Range with integers excludes the upper bound, so a pile gives 10 to 99 gold.
			int amount = Random.Range(10, 100);
			playerMain.currentLevel.gold = playerMain.currentLevel.gold + amount;
			SoundFX.play(1, 1);
			StartCoroutine(BurstGold(true));
			PopText.Text(amount + " Gold", Color.white, 0.7f, 1);
		}
		Destroy(hit.gameObject);
	}

	/// <summary>
	/// A pile bursts longer than a nugget.
	/// </summary>
	public virtual IEnumerator BurstGold(bool pile)
	{
		goldBurst.enableEmission = true;
		if(pile)
			yield return new WaitForSeconds(pileBurstTime);
		else
			yield return new WaitForSeconds(burstTime);
		goldBurst.enableEmission = false;
	}

	/// <summary>
	/// Stops the clock and the player's input, makes the next level unlockable when this was the
	/// player's highest of the theme, and shows the results screen, which pays out and saves.
	/// </summary>
	private void FinishRound(Collider finish)
	{
		// The collider goes off so the round ends only once.
		finish.enabled = false;
		gameMain.roundOn = false;
		Controller.inputEnabled = false;

		if(gameMain.currentLevelSettings.thisTheme == playerMain.currentPlayer.theme && GameMain.thisLevel == playerMain.currentPlayer.level)
			playerMain.currentPlayer.levelstate = "unlockable";

		Instantiate(roundFinisher, roundFinisher.position, roundFinisher.rotation);
	}
}
