/*
 * Eases a light's rotation, color and intensity, plus the scene's ambient light and fog color,
 * toward targets given by SetLight. The component switches itself off in Start. SetLight turns it
 * on and raises a run flag only for each value that differs from the current one. Update then
 * moves each flagged value part way each frame, clears its flag when the value is equal or close
 * enough, and disables itself once no flag is left.
 */
using UnityEngine;

public class WorldLight : MonoBehaviour
{
    public Quaternion targetAngle;
    public float speed;
    public Color targetColor;
    public float targetIntensity;
    public Color targetAmbientLight;
    public Color targetFogColor;

    private Transform myTransform;
    private Light myLight;

    public bool runAngle;
    public bool runColor;
    public bool runIntens;
    public bool runAmbientLight;
    public bool runFogColor;

    public void Start()
    {
        myTransform = transform;
        myLight = (Light)GetComponent(typeof(Light));
        // Stays off until SetLight is called; SetLight reads myTransform and myLight, so Start
        // must have run before it.
        enabled = false;
    }

    public void Update()
    {
        if (runAngle)
        {
            // Lerping from the current rotation by a fixed fraction each frame covers that share
            // of the remaining distance, so the turn slows as it nears the target and its pace
            // depends on frame rate.
            myTransform.rotation = Quaternion.Lerp(myTransform.rotation, targetAngle, speed);
            // Stops once under 10 degrees from the target, measured between the rotations so an
            // Euler angle wrapping past 360 does not count.
            if (Quaternion.Angle(myTransform.rotation, targetAngle) < 10)
            {
                runAngle = false;
            }
        }

        if (runColor)
        {
            myLight.color = Color.Lerp(myLight.color, targetColor, .1f);
            if (myLight.color == targetColor)
            {
                runColor = false;
            }
        }
        if (runAmbientLight)
        {
            RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, targetAmbientLight, .01f);
            if (RenderSettings.ambientLight == targetAmbientLight)
            {
                runAmbientLight = false;
            }
        }
        if (runFogColor)
        {
            RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, targetFogColor, .01f);
            if (RenderSettings.fogColor == targetFogColor)
            {
                runFogColor = false;
            }
        }
        if (runIntens)
        {
            // With .01, a step from 1 toward 2 gives 1.01 on the first frame; the run stops once
            // the intensity is within .1 of the target.
            myLight.intensity = Mathf.Lerp(myLight.intensity, targetIntensity, .01f);
            if (Mathf.Abs(myLight.intensity - targetIntensity) < .1f)
            {
                runIntens = false;
            }
        }

        if (!runAngle && !runColor && !runAmbientLight && !runIntens && !runFogColor)
        {
            enabled = false;
        }
    }

    public void SetLight(Quaternion newAngle, float angleSpeed, Color newColor, float newIntensity, Color ambientLightColor, Color fogColor)
    {
        enabled = true;
        if (newAngle != myTransform.rotation)
        {
            targetAngle = newAngle;
            runAngle = true;
            speed = angleSpeed;
        }
        if (newColor != myLight.color)
        {
            targetColor = newColor;
            runColor = true;
        }
        if (newIntensity != myLight.intensity)
        {
            targetIntensity = newIntensity;
            runIntens = true;
        }
        if (ambientLightColor != RenderSettings.ambientLight)
        {
            targetAmbientLight = ambientLightColor;
            runAmbientLight = true;
        }
        if (fogColor != RenderSettings.fogColor)
        {
            targetFogColor = fogColor;
            runFogColor = true;
        }
    }
}
