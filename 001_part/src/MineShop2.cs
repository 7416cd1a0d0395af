/*
 * Runs a shop screen where products spin on a sliding carousel and the player buys or sells them
 * for gold. Start builds the carousel, and StartShop later enables the per-frame Update. Update
 * either slides and scales the items to pick the one at the centre, or, once a buy or sell button
 * has been hit, drives a confirmation panel whose slider sets the amount. The shared index cnt
 * links these stages: Update returns while cnt points at the selected product, and BuyItem,
 * SellItem, ConfirmBuy, ConfirmSell and the slider text all read products[cnt]. ResetShop puts the
 * flags back into browsing state after each confirm, cancel or exit.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MineShop2 : MonoBehaviour
{
	/// <summary>
	/// Index shared by the browse loop and every later step. It is left on the selected product
	/// when Update returns from a buy or sell press, so the confirm coroutines read that same
	/// product.
	/// </summary>
	private int cnt;

	private PlayerMain playerMain;

	/// <summary>
	/// Confirmation panel spawned by BuyItem or SellItem. The confirm and cancel paths destroy it
	/// before ResetShop clears this reference.
	/// </summary>
	public Transform instance;

	/// <summary>
	/// True for a purchase and false for a sale. It picks which coroutine the ConfirmBuy button
	/// starts and which wording the slider text uses.
	/// </summary>
	private bool buy;

	private string selectedItem;

	public productobject[] products;

	public Transform[] transportarray;

	/// <summary>
	/// Item last found at the centre; its local z drives the recentering drift of the whole
	/// carousel.
	/// </summary>
	public Transform trackTransform;

	public float itemSpacing;

	public Transform itemsCabinet;

	public Transform confirmBuySell;

	/// <summary>
	/// Blocks repeated actions from one press. Each handled hit clears it, and it is set again only
	/// in a frame with no touches and no left mouse button held.
	/// </summary>
	public bool inputEnabled;

	/// <summary>
	/// True while the carousel is being browsed, false while a confirm panel is in use.
	/// </summary>
	public bool browsingproducts;

	public Transform showInventory;

	/// <summary>
	/// Units to trade, taken from the slider; starts at 1.
	/// </summary>
	public int amount;

	/// <summary>
	/// Four text fields in this order: title, description, buy/sell price with inventory count, and
	/// gold.
	/// </summary>
	public TextMesh[] infoText;

	public MineShop2()
	{
		buy = true;
		inputEnabled = true;
		browsingproducts = true;
		amount = 1;
	}

	public virtual void Start()
	{
		// Requires a scene object named SYSTEM that carries PlayerMain.
		playerMain = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
		float zOffset = 0f;
		for (int i = 0; i < products.Length; i++)
		{
			// Each product is placed itemSpacing further along negative z. For example, with a
			// spacing of 0.3 the third item sits at z -0.6 relative to the cabinet. transportarray
			// must be at least as long as products.
			Transform item = (Transform)Instantiate(products[i].productItem, itemsCabinet.position + new Vector3(0, 0, zOffset), transform.rotation);
			item.parent = itemsCabinet;
			transportarray[i] = item;
			zOffset -= itemSpacing;
		}
		// The component stays disabled until StartShop enables it, so Update does no work before
		// the shop opens.
		enabled = false;
	}

	public virtual void Update()
	{
		GameObject hitObject = Interface.ObjectFromHit();
		if (browsingproducts)
		{
			// The loop runs up to transportarray.Length but indexes products with the same cnt, so
			// the two arrays are treated as parallel.
			cnt = 0;
			while (cnt < transportarray.Length)
			{
				float scale = 0f;
				if (Input.GetButton("Cart_Camera"))
				{
					transportarray[cnt].localPosition = transportarray[cnt].localPosition + new Vector3(0, 0, Input.GetAxis("Vertical") * Time.deltaTime);
				}
				if (hitObject)
				{
					if (hitObject.name == "Desk")
					{
						// Swiping over the desk slides every item by the negated horizontal swipe,
						// scaled per second.
						transportarray[cnt].localPosition = transportarray[cnt].localPosition + new Vector3(0f, 0f, (0f - Interface.CheckForSwipe().x) * Time.deltaTime);
						inputEnabled = false;
					}
				}
				else
				{
					// With no pointer hit, items spin at 20 degrees per second. The carousel also
					// drifts by minus the tracked item's z per second, so the tracked item moves
					// toward z = 0.
					Quaternion localRotation = transportarray[cnt].localRotation;
					localRotation.eulerAngles = localRotation.eulerAngles + new Vector3(0, 20 * Time.deltaTime, 0);
					transportarray[cnt].localRotation = localRotation;
					if (trackTransform)
					{
						// Within ±0.005 of zero neither branch applies, leaving a dead zone where
						// no drift happens.
						if (!(trackTransform.localPosition.z <= 0.005f))
						{
							transportarray[cnt].localPosition = transportarray[cnt].localPosition + new Vector3(0f, 0f, (0f - trackTransform.localPosition.z) * Time.deltaTime);
						}
						else if (!(trackTransform.localPosition.z >= -0.005f))
						{
							transportarray[cnt].localPosition = transportarray[cnt].localPosition - new Vector3(0f, 0f, trackTransform.localPosition.z * Time.deltaTime);
						}
					}
				}
				// Scale falls off linearly with distance from z = 0 as 1 - |z| * 1.8, so z = 0.1
				// or z = -0.1 both give 0.82.
				if (!(transportarray[cnt].localPosition.z < 0f))
				{
					scale = 1f - transportarray[cnt].localPosition.z * 1.8f;
				}
				else if (!(transportarray[cnt].localPosition.z >= 0f))
				{
					scale = 1f + transportarray[cnt].localPosition.z * 1.8f;
				}
				// Beyond ±0.553 the item is hidden with scale 0. At that distance the formula
				// gives only about 0.005, and it would turn negative past about 0.556.
				if (!(transportarray[cnt].localPosition.z > 0.553f))
				{
					if (!(transportarray[cnt].localPosition.z >= -0.553f))
					{
						scale = 0f;
					}
				}
				else
				{
					scale = 0f;
				}
				transportarray[cnt].localScale = new Vector3(scale, scale, scale);
				// An item whose scale exceeds 0.75, meaning |z| under about 0.139, becomes the
				// selection. Its product fills the info texts, and it becomes the tracked
				// transform.
				if (!(transportarray[cnt].localScale.z <= 0.75f))
				{
					selectedItem = transportarray[cnt].name;
					trackTransform = transportarray[cnt];
					infoText[0].text = products[cnt].productTitle;
					infoText[1].text = products[cnt].productDescription;
					// The shown sell price is half the buy price with integer division, so a price
					// of 25 displays as 12.
					infoText[2].text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Buy: ", products[cnt].productPrice), " - Sell: "), products[cnt].productPrice / 2), "\nInventory "), GetInvItemCount());
					infoText[3].text = RuntimeServices.op_Addition("Gold : ", playerMain.currentPlayer.gold);
					// Buttons are handled only during the selected item's iteration, which is what
					// pins cnt to that product.
					if (hitObject && inputEnabled)
					{
						if (hitObject.name == "Button_buyItem")
						{
							inputEnabled = false;
							browsingproducts = false;
							StartCoroutine(BuyItem(selectedItem, products[cnt].productPrice));
							((ButtonTouchAnimation)hitObject.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)hitObject.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
							GameMain.GuiPosition("BuySellConfirm", true);
							// Returning here keeps cnt from advancing past the selected product.
							return;
						}
						if (hitObject.name == "Button_sellItem")
						{
							inputEnabled = false;
							browsingproducts = false;
							StartCoroutine(SellItem(selectedItem, products[cnt].productPrice));
							((ButtonTouchAnimation)hitObject.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)hitObject.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
							GameMain.GuiPosition("BuySellConfirm", true);
							return;
						}
						if (hitObject.name == "ShowInventory")
						{
							inputEnabled = false;
							// The clone name is looked up so that only one inventory panel is
							// spawned.
							if (!GameObject.Find("ShowInventory(Clone)"))
							{
								Instantiate(showInventory, transform.position + new Vector3(0, -0.7f, 0), transform.rotation);
								GameMain.GuiPosition("Inventory", false);
							}
							return;
						}
						if (hitObject.name == "CallInventory")
						{
							inputEnabled = false;
							// Expects the inventory panel clone to exist; setting its state and
							// speed sends it downward.
							ShowInventory inventoryPanel = (ShowInventory)GameObject.Find("ShowInventory(Clone)").GetComponent(typeof(ShowInventory));
							SoundFX.play(18, 1);
							inventoryPanel.state = "PoppingDown";
							inventoryPanel.moveSpeed = new Vector3(0, 1.5f, 0);
							GameMain.GuiPosition("back", false);
						}
						else if (hitObject.name == "ExitShop")
						{
							// Exiting leaves browsing off and hands over to the ExitShop
							// coroutine, which disables the component after its delay.
							inputEnabled = false;
							browsingproducts = false;
							((ButtonTouchAnimation)hitObject.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)hitObject.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
							StartCoroutine(ExitShop());
						}
					}
				}
				cnt++;
			}
		}
		else if (hitObject && inputEnabled)
		{
			// In confirm mode the slider sets amount, truncating its exported value to int, and
			// rewrites the panel prompt for the product at cnt.
			if (hitObject.name == "Gui_sliderTouchArea")
			{
				amount = (int)((Gui_interface_slider)hitObject.transform.parent.GetComponent(typeof(Gui_interface_slider))).exportValue;
				if (buy)
				{
					((TextMesh)instance.GetComponentInChildren(typeof(TextMesh))).text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Buy ", amount), " "), products[cnt].productTitle), "\nfor "), products[cnt].productPrice * amount), " gold?");
				}
				else
				{
					((TextMesh)instance.GetComponentInChildren(typeof(TextMesh))).text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Sell ", amount), " "), products[cnt].productTitle), "\nfor "), products[cnt].productPrice * amount / 2), " gold?");
				}
			}
			// The confirm button runs ConfirmBuy or ConfirmSell according to buy. Browsing stays
			// off, so the panel remains until those coroutines call ResetShop.
			if (hitObject.name == "ConfirmBuy")
			{
				((ButtonTouchAnimation)hitObject.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)hitObject.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
				if (buy)
				{
					StartCoroutine(ConfirmBuy());
				}
				else
				{
					StartCoroutine(ConfirmSell());
				}
				inputEnabled = false;
			}
			else if (hitObject.name == "CancelBuy")
			{
				// Cancel destroys the panel before ResetShop clears the reference, because
				// ResetShop itself destroys nothing.
				Destroy(instance.gameObject);
				GameMain.GuiPosition("back", false);
				inputEnabled = false;
				ResetShop();
			}
		}
		// Input is re-armed only once every touch and the left mouse button have been released.
		if (Input.touchCount == 0 && !Input.GetMouseButton(0))
		{
			inputEnabled = true;
		}
	}

	/// <summary>
	/// After half a second, spawns the confirm panel at a fixed world position and writes a prompt
	/// for amount units of products[cnt]. The price comes from the caller.
	/// </summary>
	public virtual IEnumerator BuyItem(string item, int price)
	{
		buy = true;
		yield return new WaitForSeconds(0.5f);
		instance = (Transform)Instantiate(confirmBuySell, new Vector3(-0.1f, 0f, -6f), Quaternion.Euler(0f, 0f, 0f));
		((TextMesh)instance.GetComponentInChildren(typeof(TextMesh))).text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Buy ", amount), " "), products[cnt].productTitle), "\nfor "), price * amount), " gold?");
		// Color is a struct, so it is copied, changed and assigned back to set the Background2
		// alpha to 0.6.
		Color color = instance.FindChild("Background2").renderer.material.color;
		color.a = 0.6f;
		instance.FindChild("Background2").renderer.material.color = color;
	}

	public virtual IEnumerator SellItem(string item, int price)
	{
		// Works like BuyItem but clears buy and halves the total with integer division: price 25
		// and amount 3 give 75 / 2 = 37.
		buy = false;
		yield return new WaitForSeconds(0.5f);
		instance = (Transform)Instantiate(confirmBuySell, new Vector3(-0.1f, 0f, -6f), Quaternion.Euler(0f, 0f, 0f));
		((TextMesh)instance.GetComponentInChildren(typeof(TextMesh))).text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Sell ", amount), " "), products[cnt].productTitle), "\nfor "), price * amount / 2), " gold?");
		Color color = instance.FindChild("Background2").renderer.material.color;
		color.a = 0.6f;
		instance.FindChild("Background2").renderer.material.color = color;
	}

	public virtual IEnumerator ConfirmSell()
	{
		// The product title selects which counter to reduce, and SAFETY HAT maps to lifes. An
		// unknown title, or stock below amount, leaves sell false.
		bool sell = true;
		if (products[cnt].productTitle == "PICKAXE" && playerMain.currentPlayer.inventory.pickaxe >= amount)
		{
			playerMain.currentPlayer.inventory.pickaxe -= amount;
		}
		else if (products[cnt].productTitle == "DYNAMITE" && playerMain.currentPlayer.inventory.dynamite >= amount)
		{
			playerMain.currentPlayer.inventory.dynamite -= amount;
		}
		else if (products[cnt].productTitle == "GOLD MAGNET" && playerMain.currentPlayer.inventory.goldmagnet >= amount)
		{
			playerMain.currentPlayer.inventory.goldmagnet -= amount;
		}
		else if (products[cnt].productTitle == "BOOSTER" && playerMain.currentPlayer.inventory.booster >= amount)
		{
			playerMain.currentPlayer.inventory.booster -= amount;
		}
		else if (products[cnt].productTitle == "SAFETY HAT" && playerMain.currentPlayer.lifes >= amount)
		{
			playerMain.currentPlayer.lifes -= amount;
		}
		else if (products[cnt].productTitle == "RADIO" && playerMain.currentPlayer.inventory.radio >= amount)
		{
			playerMain.currentPlayer.inventory.radio -= amount;
		}
		else if (products[cnt].productTitle == "TIME STRETCHER" && playerMain.currentPlayer.inventory.timeStretch >= amount)
		{
			playerMain.currentPlayer.inventory.timeStretch -= amount;
		}
		else if (products[cnt].productTitle == "LEVEL HINT" && playerMain.currentPlayer.inventory.levelhint >= amount)
		{
			playerMain.currentPlayer.inventory.levelhint -= amount;
		}
		else
		{
			sell = false;
		}
		if (sell)
		{
			// Credits the same halved, integer-divided total that the SellItem prompt showed.
			playerMain.currentPlayer.gold += products[cnt].productPrice * amount / 2;
			SoundFX.play(11, 1f);
			GameMain.GuiPosition("back", false);
			yield return new WaitForSeconds(0.5f);
			// The panel is destroyed before ResetShop clears instance.
			Destroy(instance.gameObject);
			infoText[1].text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("You just sold\n", amount), " "), products[cnt].productTitle), "\nfor: "), products[cnt].productPrice * amount / 2), " gold");
			infoText[3].text = RuntimeServices.op_Addition("Gold : ", playerMain.currentPlayer.gold);
			yield return new WaitForSeconds(1.5f);
			ResetShop();
		}
		else
		{
			((TextMesh)instance.GetComponentInChildren(typeof(TextMesh))).text = "You don't have\nthat amount";
			SoundFX.play(21, 1);
			yield return new WaitForSeconds(2f);
			// CancelBuy may have destroyed the panel during the wait, so the prompt is restored
			// only if the panel still exists.
			if (instance)
			{
				((TextMesh)instance.GetComponentInChildren(typeof(TextMesh))).text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Sell ", amount), " "), products[cnt].productTitle), "\nfor "), products[cnt].productPrice * amount / 2), " gold?");
			}
		}
	}

	public virtual IEnumerator ConfirmBuy()
	{
		// Gold is checked against the full total before anything changes. For example, price 40
		// with amount 3 needs at least 120 gold.
		if (products[cnt].productPrice * amount <= playerMain.currentPlayer.gold)
		{
			if (products[cnt].productTitle == "PICKAXE")
			{
				playerMain.currentPlayer.inventory.pickaxe += amount;
			}
			else if (products[cnt].productTitle == "DYNAMITE")
			{
				playerMain.currentPlayer.inventory.dynamite += amount;
			}
			else if (products[cnt].productTitle == "GOLD MAGNET")
			{
				playerMain.currentPlayer.inventory.goldmagnet += amount;
			}
			else if (products[cnt].productTitle == "BOOSTER")
			{
				playerMain.currentPlayer.inventory.booster += amount;
			}
			else if (products[cnt].productTitle == "SAFETY HAT")
			{
				playerMain.currentPlayer.lifes += amount;
			}
			else if (products[cnt].productTitle == "RADIO")
			{
				playerMain.currentPlayer.inventory.radio += amount;
			}
			else if (products[cnt].productTitle == "TIME STRETCHER")
			{
				playerMain.currentPlayer.inventory.timeStretch += amount;
			}
			else if (products[cnt].productTitle == "LEVEL HINT")
			{
				playerMain.currentPlayer.inventory.levelhint += amount;
			}
			// The full total is deducted after the counter chosen by title has been raised.
			playerMain.currentPlayer.gold -= products[cnt].productPrice * amount;
			SoundFX.play(9, 1f);
			GameMain.GuiPosition("back", false);
			yield return new WaitForSeconds(0.5f);
			Destroy(instance.gameObject);
			infoText[1].text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("You just bought\n", amount), " "), products[cnt].productTitle), "\nfor: "), products[cnt].productPrice * amount), " gold");
			infoText[3].text = RuntimeServices.op_Addition("Gold : ", playerMain.currentPlayer.gold);
			yield return new WaitForSeconds(0.5f);
			ResetShop();
		}
		else
		{
			((TextMesh)instance.GetComponentInChildren(typeof(TextMesh))).text = "Sorry!\nYou need more gold!";
			SoundFX.play(21, 1);
			yield return new WaitForSeconds(1f);
			// As in ConfirmSell, the prompt is restored only if the panel survived the one-second
			// message.
			if (instance)
			{
				((TextMesh)instance.GetComponentInChildren(typeof(TextMesh))).text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Buy ", amount), " "), products[cnt].productTitle), "\nfor "), products[cnt].productPrice * amount), " gold?");
			}
		}
	}

	/// <summary>
	/// Returns the player's count for the product at cnt, matched by title, or 0 for a title not
	/// listed. It runs inside the browse loop, so cnt is the item being checked.
	/// </summary>
	public virtual int GetInvItemCount()
	{
		int result = 0;
		if (products[cnt].productTitle == "PICKAXE")
		{
			result = playerMain.currentPlayer.inventory.pickaxe;
		}
		else if (products[cnt].productTitle == "DYNAMITE")
		{
			result = playerMain.currentPlayer.inventory.dynamite;
		}
		else if (products[cnt].productTitle == "GOLD MAGNET")
		{
			result = playerMain.currentPlayer.inventory.goldmagnet;
		}
		else if (products[cnt].productTitle == "BOOSTER")
		{
			result = playerMain.currentPlayer.inventory.booster;
		}
		else if (products[cnt].productTitle == "SAFETY HAT")
		{
			result = playerMain.currentPlayer.lifes;
		}
		else if (products[cnt].productTitle == "RADIO")
		{
			result = playerMain.currentPlayer.inventory.radio;
		}
		else if (products[cnt].productTitle == "TIME STRETCHER")
		{
			result = playerMain.currentPlayer.inventory.timeStretch;
		}
		else if (products[cnt].productTitle == "LEVEL HINT")
		{
			result = playerMain.currentPlayer.inventory.levelhint;
		}
		return result;
	}

	public virtual IEnumerator StartShop()
	{
		// Resets state first, then enables Update only after 1.1 seconds and after both
		// screen-ratio objects have been adjusted to the main camera.
		ResetShop();
		yield return new WaitForSeconds(1.1f);
		((ScreenRatioItem)GameObject.Find("ScreenRatioLeft").GetComponent(typeof(ScreenRatioItem))).SetMyAspectRatio(0, Camera.main);
		((ScreenRatioItem)GameObject.Find("ScreenRatioRight").GetComponent(typeof(ScreenRatioItem))).SetMyAspectRatio(0, Camera.main);
		enabled = true;
	}

	public virtual void ResetShop()
	{
		inputEnabled = true;
		amount = 1;
		browsingproducts = true;
		buy = true;
		// Only the reference is cleared here; the panel object must already have been destroyed by
		// the caller.
		instance = null;
	}

	public virtual IEnumerator ExitShop()
	{
		// Needs an object named SettingsPannel carrying MainSettings. menuState switches to
		// MainMenu at once, while the shop stays enabled for two more seconds.
		MainSettings mainSettings = (MainSettings)GameObject.Find("SettingsPannel").GetComponent(typeof(MainSettings));
		SoundFX.SoundPlay(12, 1, 0, true);
		mainSettings.menuState = "MainMenu";
		yield return new WaitForSeconds(2f);
		ResetShop();
		enabled = false;
	}

	public virtual void Main()
	{
	}
}
