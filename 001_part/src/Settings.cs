/*
 * Keeps key=value settings in a static in-memory list and saves them as newline-separated
 * "key=value" rows in one file under the persistent data path. Start must run first: it picks the
 * file name, builds the password from the device identifier when crypt is on, and then loads the
 * file. Read and Write calls touch only the list, and Save writes the whole list back. With crypt
 * on, each byte is shifted by values from Unity's random generator seeded from the password, and
 * reading subtracts the same values.
 */
using UnityEngine;
using System;
using System.IO;

[System.Serializable]

public class IniData
{
    public string key;
    public string val;	
}
[System.Serializable]

public class Settings : MonoBehaviour 
{
	[System.NonSerialized]
	static string fileName;
	[System.NonSerialized]

	public static string password = "tIacTfyiWbGnfC";
	[System.NonSerialized]

	public static bool crypt = true;
	[System.NonSerialized]

	static bool error;
	[System.NonSerialized]

	static UnityScript.Lang.Array dataList = new UnityScript.Lang.Array(); 
	public virtual void  Start (){
		if(crypt){
			string devId = SystemInfo.deviceUniqueIdentifier;

			if(GameMain.fullVersion)
				password="i";
			else
				password=String.Empty;

			// The password is the optional prefix followed by the device identifier's characters
			// at indexes 3, 7, 5 and 2, so for an identifier "abcdefgh" a full version gets
			// "idhfc".
			char x;
			x = devId[3];
			password=password+x;
			x = devId[7];
			password=password+x;
			x = devId[5];
			password=password+x;
			x = devId[2];
			password=password+x;

			fileName = Application.persistentDataPath+"/settings.cbs";	
		}
		else{
			fileName = Application.persistentDataPath+"/settings.txt";	
		}
		ReadFile();
	}
	public static void  Save (){
		WriteFile();
	}
	
	public static bool  ReadBoolean ( string key  ){
		// Only a stored value that parses to 1 is true, and a missing key reads as 0, so it is
		// false.
		return (ReadNumber(key) == 1);
	}
	
	public static  String  ReadString ( string key  ){
		string retVal = String.Empty;
		if(dataList.length != 0){
			foreach(IniData data in dataList){
				if(data.key == key){
					retVal = data.val;
					break;
				}
			}
		}
		return retVal;
	}
	
	/// <summary>
	/// A missing key returns missingValue, 0 unless given.
	/// </summary>
	public static int ReadNumber ( string key , int missingValue = 0 ){
		int retVal = missingValue;
		string str = null;
		str = ReadString(key);

		// ReadString returns an empty string both for a missing key and for a key stored with an
		// empty value, so both give missingValue.
		if(str != String.Empty)
			retVal = UnityScript.Lang.UnityBuiltins.parseInt(str);

		return retVal;
	}
	
	public static float ReadFloat ( string key , float missingValue = 0 ){
		float retVal = missingValue;
		string str = null;
		str = ReadString(key);

		if(str != String.Empty)
			retVal = UnityScript.Lang.UnityBuiltins.parseFloat(str);

		return retVal;
	}
	
	public static void  WriteBoolean ( string key , bool val  ){
		WriteNumber(key, val?1:0);
	}
	
	public static void  WriteString ( string key , string val  ){
		bool updated = false; 
		
		if(dataList.length != 0){
			foreach(IniData data in dataList){
				if(data.key == key){
					data.val = val;
					updated = true;
					break;
				}
			}
		}	
	 
		// A new key is appended, and nothing reaches disk until Save or WriteFile runs.
		if(!updated){
			IniData data = new IniData();
			data.key = key;
			data.val = val;
			dataList.Push(data);
		}
	}
	
	public static void  WriteNumber ( string key , int num  ){
		WriteString(key, num.ToString());
	}
	public static void WriteFloat(string key, float num){
		WriteString(key, num.ToString());
	}

	public static void ReadFile (){	 
		error = false;
		try{
			if(System.IO.File.Exists(fileName)){
				String[] rows = null;
				String str = null;

				if(crypt)
					str = Decrypt(password);
				else{
					StreamReader sr = new StreamReader(fileName);
					str = sr.ReadToEnd();
					sr.Close();
					sr = null;
				}

				if(str.Length != 0){
					rows = str.Split('\n');
					dataList.Clear();
					for(int i = 0; i < rows.Length; i++){	
						if(rows[i] != String.Empty){
							IniData data = new IniData();
							// The key is everything before the first '=' and the value is
							// everything after it, so a value may contain '='. A row without '='
							// makes Substring throw, which lands in the catch below.
							data.key = rows[i].Substring(0, rows[i].IndexOf("="));
							data.val = rows[i].Substring(rows[i].IndexOf("=") + 1);
							dataList.Push(data);
						}
					}
				}
			}
			else {
				// A missing file and any failure while reading both end by asking the PlayerMain
				// on the SYSTEM object to write its stats.
				print("Could not find data file, Creating new data file");
				PlayerMain player = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
				player.WritePlayerStats();
			}
		}
		catch(Exception){
			print("Something has gone wrong for example password change");
			PlayerMain player = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
			player.WritePlayerStats();
		}
	}
	
	public static void  WriteFile (){
		String str = String.Empty;
		error = false;

		if(dataList.length != 0){
			foreach(IniData data in dataList){
				str = str + data.key+"="+data.val+"\n";
			}
			if(crypt)
				Encrypt(str, password);
			else{
				StreamWriter sw = new StreamWriter(fileName);
				sw.Write(str);
				sw.Close();
				sw = null;		
			}
		}
	}
	static void  Encrypt ( String data ,  String key  ){
		FileStream fs = new System.IO.FileStream(fileName, FileMode.Create);
		int i = 0;
		int pos = 0;
		var seed =0;

		byte[] dataBuffer = new byte[data.Length];

		// Each assignment replaces the seed, so the generator starts from the last key character,
		// and Decrypt repeats this so both draw the same sequence.
		for(i = 0; i < key.Length; i++)
			UnityEngine.Random.seed = System.Convert.ToInt32(key[i]);

		for (pos = 0; pos < data.Length; pos++)	{
			dataBuffer[pos] = (byte)data[pos] ;
			for(i = 0; i < key.Length; i++){
				// For each character, key.Length values from 0 to 255 are added, and the byte cast
				// wraps the sum modulo 256.
				seed = (int)(UnityEngine.Random.value * 255);			
				dataBuffer[pos]= (byte) (dataBuffer[pos]+seed);
			}
		}
		fs.Write(dataBuffer, 0, data.Length);
		fs.Close();	
		fs = null;
	}
	/* decrypts file & returns its content */
	static String  Decrypt ( String key  ){
		String content = String.Empty;	
		FileStream fs = new System.IO.FileStream(fileName, FileMode.Open);	
		//Next, create a holder for your binary data
		byte[] binaryData = new byte[fs.Length];
		//With just one line, read all your file into memory 
		var bytesRead = fs.Read(binaryData, 0, (int)fs.Length);
		var i = 0;
		for(i = 0; i < key.Length; i++)
			UnityEngine.Random.seed = System.Convert.ToInt32(key[i]);

		for(var position =0; position < bytesRead; position++){
			for(i = 0; i < key.Length; i++){
				var seed = (int)(UnityEngine.Random.value * 255);	
				binaryData[position]= (byte) (binaryData[position]-seed);
			}
			// A decoded byte above 127 is taken as a wrong password or a damaged file: content is
			// cleared, error is set and the loop stops, so ReadFile gets an empty string and keeps
			// its current list.
			if(binaryData[position]<=127){
				char c;
				c = (char)binaryData[position];
				content = content+c;
			}
			else{
				content = String.Empty;
				position=bytesRead;
				error =true;
				fs.Close();
				fs = null;
				print("Corrupt file or password");
				break;
			}
		}
		
		//After decryption, close the file
		fs.Close();
		fs = null;
		return content;
	}
}
