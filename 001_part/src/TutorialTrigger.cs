/*
 * Holds one tutorialInfo value on a scene object as a public field.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class TutorialTrigger : MonoBehaviour
{
	public tutorialInfo info;
}
