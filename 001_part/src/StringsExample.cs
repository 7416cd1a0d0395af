/*
 * On start, uses reflection to log each public method of System.String as its return type, name
 * and comma-separated parameter types, for example "System.Int32 IndexOf (System.Char)".
 */
using UnityEngine;
using System.Reflection;

[System.Serializable]
public class StringsExample : MonoBehaviour {

	
	public void Start ()
	{
		System.Type thisType = typeof(string); 
		MethodInfo[] theMethods = thisType.GetMethods();
		for (int i = 0; i < theMethods.Length; i++)
		{
			string info = string.Format("{0} {1} (", theMethods[i].ReturnType, theMethods[i].Name);
			ParameterInfo[] theParams = theMethods[i].GetParameters();
			
			for(int j = 0;j < theParams.Length;j++)
			   info += string.Format("{0}{1}", theParams[j].ParameterType, (j != (theParams.Length - 1)) ? ", " : string.Empty);	
			
			info += ")";
			Debug.Log(info);
		}
		
	}
   
}
