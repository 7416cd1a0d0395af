/*
 * Runs a pickup zone that rides along with the mine cart and collects the gold it touches. Each
 * frame it moves to the cart's position. When its trigger meets a Gold or GoldPile object, it
 * faces the object, adds to the current level's gold, plays a sound, starts the cart's gold burst,
 * destroys the pickup and briefly turns on its particles. EndMagnet turns the zone off and removes
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GoldMagnet : MonoBehaviour
{
    private Transform myTransform;

    private Transform mineCart;

    private ParticleSystem emmiter;

    private MineCartTrigger cartTrigger;

    private PlayerMain playerMain;

    public virtual void Start()
    {
        myTransform = transform;
        // The cart is found both by the MineCart tag and by the MineCart object name, and the
        // object named SYSTEM must carry a PlayerMain, so all of these must exist when Start runs.
        mineCart = GameObject.FindGameObjectWithTag("MineCart").transform;
        emmiter = GetComponentInChildren(typeof(ParticleSystem)) as ParticleSystem;
        cartTrigger =
            (GameObject.Find("MineCart").GetComponent(typeof(MineCartTrigger))) as MineCartTrigger;
        playerMain =
            (GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))) as PlayerMain;
    }

    public virtual void Update()
    {
        myTransform.position = mineCart.position;
    }

    /// <summary>
    /// Unity runs an IEnumerator trigger handler as a coroutine, so the 0.3 second wait before
    /// emission is switched off does not hold up the frame.
    /// </summary>
    public virtual IEnumerator OnTriggerEnter(Collider hit)
    {
        if (hit.tag == "Gold")
        {
            myTransform.LookAt(hit.transform);
            emmiter.enableEmission = true;
            cartTrigger.StartCoroutine_Auto(cartTrigger.BurstGold(false));
            playerMain.currentLevel.gold = playerMain.currentLevel.gold + 1;
            SoundFX.play(0, 1);
            Destroy(hit.gameObject);
            yield return new WaitForSeconds(0.3f);
            emmiter.enableEmission = false;
        }
        else
        {
            if (hit.tag == "GoldPile")
            {
                myTransform.LookAt(hit.transform);
                // The integer overload of Random.Range excludes its maximum, so a pile gives
                // between 10 and 99 gold.
                int amount = UnityEngine.Random.Range(10, 100);
                playerMain.currentLevel.gold = playerMain.currentLevel.gold + amount;
                SoundFX.play(1, 1);
                emmiter.enableEmission = true;
                cartTrigger.StartCoroutine_Auto(cartTrigger.BurstGold(true));
                Destroy(hit.gameObject);
                PopText.Text(RuntimeServices.op_Addition(amount, " Gold"), Color.white, 0.7f, 1);
                yield return new WaitForSeconds(0.3f);
                emmiter.enableEmission = false;
            }
        }
    }

    public virtual IEnumerator EndMagnet()
    {
        // The collider is disabled first so that nothing more is picked up during the 0.4 second
        // wait before the object is destroyed.
        myTransform.collider.enabled = false;
        yield return new WaitForSeconds(0.4f);
        Destroy(gameObject);
    }
}
