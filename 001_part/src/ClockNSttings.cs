/*
 * Rounds GameMainmainTimer to hundredths at start and prints it as minutes and seconds.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ClockNSttings : MonoBehaviour
{
	public float GameMainmainTimer = 134.92f;
	public float totalTime;
	public string displayTime;

	public void Start()
	{
		totalTime = Mathf.Round(GameMainmainTimer * 100) / 100;
		print("rounded Time: " + totalTime);
		displayTime = SecondsToDisplayTime(totalTime);
		print("Time = " + displayTime);
	}

	public string SecondsToDisplayTime(float timeInSeconds)
	{
		string result = "0:00.00";
		if (!(timeInSeconds < 60))
		{
			// For 134.92 seconds this gives 2.2487 minutes, so minutes is 2 and the fraction gives
			// about 14.92 seconds, shown as 02:14.92.
			float totalMinutes = timeInSeconds / 60;
			int minutes = (int)totalMinutes;
			float fraction = totalMinutes - minutes;
			float seconds = fraction * 60;
			if (minutes >= 10)
			{
				result = string.Empty + minutes + ":" + (Mathf.Round(seconds * 100) / 100);
			}
			else
			{
				result = "0" + minutes + ":" + (Mathf.Round(seconds * 100) / 100);
			}
		}
		else if (!(timeInSeconds < 3600))
		{
			print("Time >= 1 hour");
		}
		else if (!(timeInSeconds < 10))
		{
			result = "0:" + timeInSeconds;
		}
		else
		{
			// Below ten seconds the extra zero pads the seconds: 7.5 becomes 0:07.5.
			result = "0:0" + timeInSeconds;
		}

		return result;
	}
}
