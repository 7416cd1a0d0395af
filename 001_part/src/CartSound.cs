/*
 * Plays the cart's rolling sound from MineCartEngine's static speed, grounded flag and air time,
 * which it reads each frame. While the cart is grounded, it eases the AudioSource volume toward
 * the effect volume scaled by speed. It also swaps the rail clip when the speed band, which is
 * speed divided by ten, changes. After more than 0.6 seconds airborne it switches to the wind
 * clip. lastSpeed keeps the previous band between frames, so a clip restarts only when the band
 * changes.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class CartSound : MonoBehaviour
{
    private Transform myTransform;

    [NonSerialized]
    private static CartSound _this;

    public int checkSpeed;

    public int lastSpeed;

    public float volSpeed;

    public AudioClip railsSpeed1;

    public AudioClip railsSpeed2;

    public AudioClip railsSpeed3;

    public AudioClip railsqueek1;

    public AudioClip wind;

    public float speedVolRatio;

    public CartSound()
    {
        // Starting at -1 means the first grounded frame at 10 or more always differs from
        // lastSpeed and picks a clip.
        lastSpeed = -1;
    }

    public virtual void Start()
    {
        myTransform = transform;
        _this = this;
    }

    public virtual void Update()
    {
        // This is integer division, so a speed of 37 gives band 3 and a speed of 9 gives band 0.
        checkSpeed = MineCartEngine.speed / 10;
        volSpeed = MineCartEngine.speed / speedVolRatio;
        if (MineCartEngine.grounded)
        {
            // The target volume is soundfxVol * volSpeed, with a band of 0.01 below and 0.1 above
            // it so the volume does not flip back and forth. Volume rises at 1 per second and
            // falls four times as fast. For example, with soundfxVol 1, speed 30 and speedVolRatio
            // 60, the target is 0.5, so a volume of 0.3 climbs until it passes 0.49.
            if (myTransform.audio.volume < SoundFX.soundfxVol * volSpeed - 0.01f)
            {
                myTransform.audio.volume += Time.deltaTime;
            }
            else if (myTransform.audio.volume > SoundFX.soundfxVol * volSpeed + 0.1f)
            {
                myTransform.audio.volume -= 4 * Time.deltaTime;
            }

            if (checkSpeed != lastSpeed)
            {
                // Band 5 or more (speed 50 and up) plays railsSpeed3, bands 3 to 4 play
                // railsSpeed2, band 2 plays railsSpeed1, and band 1 (speed 10 to 19) plays
                // railsSpeed2 again.
                if (checkSpeed > 4)
                {
                    myTransform.audio.clip = railsSpeed3;
                    myTransform.audio.Play();
                }
                else
                {
                    if (checkSpeed > 2)
                    {
                        myTransform.audio.clip = railsSpeed2;
                        myTransform.audio.Play();
                    }
                    else
                    {
                        if (checkSpeed > 1)
                        {
                            myTransform.audio.clip = railsSpeed1;
                            myTransform.audio.Play();
                        }
                        else
                        {
                            if (checkSpeed > 0)
                            {
                                myTransform.audio.clip = railsSpeed2;
                                myTransform.audio.Play();
                            }
                            else
                            {
                                // Speeds under 10 store -1, so the next nonzero band
                                // always triggers a clip change.
                                checkSpeed = -1;
                            }
                        }
                    }
                }
            }

            lastSpeed = checkSpeed;
            // On landing after wind, restore a rail clip even if the speed band did not change; the
            // next frame then picks the band's clip.
            if (myTransform.audio.clip == wind)
            {
                myTransform.audio.clip = railsSpeed2;
                myTransform.audio.Play();
                lastSpeed = -1;
            }
        }
        else
        {
            // Hops of 0.6 seconds or less keep the current clip and only fade it at 2 per second.
            // Longer flights set the wind clip once and then ease its volume toward the same
            // speed-based target.
            if (MineCartEngine.airTime > 0.6f)
            {
                if (myTransform.audio.clip != wind)
                {
                    myTransform.audio.clip = wind;
                    myTransform.audio.Play();
                }

                if (myTransform.audio.volume < SoundFX.soundfxVol * volSpeed - 0.01f)
                {
                    myTransform.audio.volume += Time.deltaTime;
                }
                else if (myTransform.audio.volume > SoundFX.soundfxVol * volSpeed + 0.1f)
                {
                    myTransform.audio.volume -= 4 * Time.deltaTime;
                }
            }
            else
            {
                myTransform.audio.volume -= 2 * Time.deltaTime;
            }
        }
    }
}
