/*
 * Records child placeholders as spawn entries and later spawns bonus prefabs at those spots,
 * together with a text message, a GUI animation and a sound. Start waits 0.1 s, then optionally
 * runs GetItems to fill spawnList from the children and destroy them. In test mode it then calls
 * SpawnBonus two seconds later. SpawnBonus disables this object's collider, spawns prefabs from
 * entry 1 onward, shows the GUI item for three seconds and plays a sound half a second after
 * spawning.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// One spawn entry holds the prefab to create and the world position and Euler rotation to use.
/// </summary>
[System.Serializable]
public class spawnSet
{
	public Transform item;
	public Vector3 position;
	public Vector3 rot;
}


[System.Serializable]
public class BonusSpawn: MonoBehaviour
{
	public Vector3 pos;
	public Vector3 rot;
	public Transform[] guiSpawn;
	public AnimationClip[] animationsList;

	public string[] message;
	public AudioClip[] soundList;
	public bool linkMessAni;
	public bool linkMessAud;
	public float msgDuration= 1.5f;
	public Color textColor;
	
	public Transform crate ;
	public Transform goldPile ;
	public Transform goldNugget ;
	public Transform emptyItem ;
	
	public bool getItems;
	public bool test;

	private int count;
	
	public spawnSet[] spawnList;

	public virtual IEnumerator Start()
	{
		enabled = false;
		
		yield return new WaitForSeconds( 0.1f );
		
		if( getItems )
		{
			getItems = false;
			GetItems();
		}

		if( test )
		{
			test = false;
			
			yield return new WaitForSeconds( 2 );
			
			StartCoroutine(SpawnBonus());
		}
	}

	public virtual void GetItems()
	{
		// The result includes this object's own Transform first, so entry 0 describes the spawner
		// itself. spawnList needs at least as many entries as this list.
		var bonusItems = GetComponentsInChildren(typeof(Transform));
		
		// The loop runs once per transform, but it indexes with count (0 up to Length-1), not i.
		for( var i= 1; i < bonusItems.Length + 1; i++ )
		{
			spawnList[count].position = bonusItems[count].transform.position;
			spawnList[count].rot = bonusItems[count].transform.eulerAngles;
			
			if( bonusItems[count].name.StartsWith( "GoldPile" ) )
			{
				spawnList[count].item = goldPile;
			}
			else if( bonusItems[count].name.StartsWith( "PickUpCrate" ) )
			{
				spawnList[count].item = crate;
			}
			else if( bonusItems[count].name.StartsWith( "GoldNugget" ) )
			{
				spawnList[count].item = goldNugget;
			}
			else
			{
				spawnList[count].item = emptyItem;
			}
	
			if( count < bonusItems.Length )
			{
				count++;
			}
		}

		// Starting at 1 keeps index 0, the spawner itself, and destroys only the placeholders.
		count = 1;
		
		while( count < bonusItems.Length )
		{
			Destroy( bonusItems[count].gameObject );
			count++;
		}
		
		// Resetting count lets a later call start filling from entry 0 again.
		count = 0;
	}

	public virtual IEnumerator SpawnBonus()
	{
		transform.collider.enabled = false;
		// One random index is shared by the message and the linked GUI and sound choices, so they
		// belong together.
		var selectedMessage = UnityEngine.Random.Range(0, message.Length);
		if( message.Length != 0 )
		{
			PopText.Text( message[selectedMessage], textColor, msgDuration, 0 );
		}
		var prefab = emptyItem;
		// Starting at 1 skips entry 0, which GetItems filled from the spawner's own transform.
		// Each stored item is one of the prefab fields, so matching its name maps it back to that
		// prefab.
		var i = 1;
		
		while( i < spawnList.Length )
		{
			// An entry whose name matches no prefix spawns emptyItem.
			if( spawnList[i].item.name.StartsWith( "GoldPile" ) )
			{
				prefab = goldPile;
			}
			else if( spawnList[i].item.name.StartsWith( "PickUpCrate" ) )
			{
				prefab = crate;
			}
			else if( spawnList[i].item.name.StartsWith( "GoldNugget" ) )
			{
				prefab = goldNugget;
			}
			else
			{
				prefab = emptyItem;
			}

			Instantiate(prefab, spawnList[i].position, Quaternion.Euler(spawnList[i].rot));
			i++;
		}
	
		if( guiSpawn.Length != 0 )
		{
			Transform guiItem = null;
			// Message, GUI prefab and animation share one index only when the animation list
			// matches the message list in length and there is a GUI prefab for each message.
			if( linkMessAni && animationsList.Length == message.Length && guiSpawn.Length >= message.Length )
			{
				guiItem = (Transform)Instantiate(guiSpawn[selectedMessage], pos, Quaternion.Euler(rot));
				guiItem.animation.clip = animationsList[selectedMessage];
			}
			else
			{
				// Unlinked mode picks the GUI prefab and the animation independently at random.
				guiItem = (Transform)Instantiate(guiSpawn[UnityEngine.Random.Range(0, guiSpawn.Length)], pos, Quaternion.Euler(rot));
				guiItem.animation.clip = animationsList[UnityEngine.Random.Range(0, animationsList.Length)];
			}
			guiItem.animation.Play();
			StartCoroutine(DestroyGuiItem(guiItem));
		}
	
		if( soundList.Length != 0 )
		{
			if( linkMessAud && soundList.Length == message.Length )
			{
				audio.clip = soundList[selectedMessage];
			}
			else
			{
				audio.clip = soundList[UnityEngine.Random.Range(0, soundList.Length)];
			}

			// The sound starts half a second after the items spawn.
			yield return new WaitForSeconds(0.5f);
			audio.Play();
		}
	}

	public virtual IEnumerator DestroyGuiItem( Transform guiItem )
	{
		yield return new WaitForSeconds( 3 );
		Destroy( guiItem.gameObject );
	}
}
