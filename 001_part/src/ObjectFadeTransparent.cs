/*
 * Steps a renderer's material alpha toward 0 or 1 by speedInterval, at most once per frame and
 * only after speedCurrent seconds of frame time have built up. Start waits preWait seconds and
 * then calls FadeIn or FadeOut according to direction. Each of those sets the alpha to the
 * starting end and turns on Update's stepping. When back is set, reaching the end reverses the
 * fade once. Otherwise the fade stops, and when alpha reaches 0 it can destroy the object or hide
 * the renderer.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ObjectFadeTransparent : MonoBehaviour
{

    public  float   speedInterval = 0.03f;
    public bool running;
    public bool direction;
    private float timer;
    private float speedCurrent;

    public float preWait;
    public bool back;

    public  bool    setRenderer = true;
    public bool autoDestruct = true;
    public bool tellParent;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(preWait);
        if (direction)
            FadeIn(0.05f);
        else
            FadeOut(0.05f);
    }

    public void Update()
    {
        if (running == true)
        {
            // Example: with speedCurrent 0.05 and a 0.12 s frame, timer becomes 0.12, one step
            // runs, and 0.07 carries into the next frame.
            timer = timer + Time.deltaTime;
            if (timer > speedCurrent)
            {
            
                // direction true lowers alpha toward 0. From 1 with the default 0.03, 33 steps
                // reach 0.01 and the 34th step clamps to 0.
                if (direction)
                {
                    if (renderer.material.color.a - speedInterval > 0)
                        renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, renderer.material.color.a - speedInterval);
                    else
                    {
                        renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 0);
		
                        // With back set, the object is kept so that it can fade the other way.
                        if(autoDestruct == true && back == false)
                            Destroy(this.gameObject);

                        // The reverse fade restarts from the opposite end through FadeIn or
                        // FadeOut. Clearing back makes the fade bounce only once. The return skips
                        // the timer subtraction because those calls have already reset timer to 0.
                        if (back)
                        {
                            direction = !direction;

                            if (direction)
                                FadeIn(0.05f);
                            else
                                FadeOut(0.05f);
                            back = false;
                            return;
                        }
                    
                        running = false;

                        if(setRenderer == true)
                            transform.renderer.enabled = false;
                    }
                }
                else
                {
                    // direction false raises alpha toward 1. The renderer is never hidden on this
                    // side.
                    if (renderer.material.color.a + speedInterval < 1)
                        renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, renderer.material.color.a + speedInterval);
                    else
                    {
                        renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 1);
                    

                        if (back)
                        {
                            direction = !direction;

                            if (direction)
                                FadeIn(0.05f);
                            else
                                FadeOut(0.05f);
                            back = false;
                            return;
                        }
                    
                        running = false;
                    }
                }    

                
                // Subtracting speedCurrent, rather than zeroing the timer, keeps the leftover time
                // for the next step.
                timer = timer - speedCurrent;
            }
            
        }
    }
    /// <summary>
    /// Starts fully opaque and sets direction true, so Update lowers the alpha from here. It also
    /// reactivates the object and re-enables the renderer when setRenderer is set.
    /// </summary>
    public void FadeIn(float speed)
    {
        if(setRenderer == true)
            transform.renderer.enabled = true;

        gameObject.active = true;


        renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 1);					
        running = true;
        direction = true;
        timer = 0;
        speedCurrent = speed;
    }
    /// <summary>
    /// Mirror of FadeIn: it starts at alpha 0 with direction false, so Update raises the alpha
    /// toward 1.
    /// </summary>
    public void FadeOut(float speed)
    {
        if(setRenderer == true)
            transform.renderer.enabled = true;

        gameObject.active = true;

        renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 0);					
        running = true;
        direction = false;
        timer = 0;
        speedCurrent = speed;
    }
}
