/*
 * Merges two hashtables of string values, htPlayerPrefs and htCloud, into one typed output
 * dictionary chosen by targetType: float, int or bool, and any other type writes nothing. Keys
 * from both tables are first gathered into one union list. With the cloud table alone, each cloud
 * value is parsed straight into the output. With both tables, a key present in both takes the
 * larger number or the OR of the two bools, and a key on one side is parsed from that side alone.
 * Keys and values are cast to string, so any other type in either table throws
 * InvalidCastException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class CustomICloudConflictResolver : MonoBehaviour {
	
	/// <summary>
	/// Only the output dictionary that matches targetType has to be non-null. saveNeeded is only
	/// ever set to true here and never cleared, so the caller's initial value survives when nothing
	/// is resolved.
	/// </summary>
	protected void ResolveConflictDictionaryHighestWins(Hashtable htPlayerPrefs, Hashtable htCloud, ref Dictionary<string, float> outDicFloat, ref Dictionary<string, int> outDicInt, ref Dictionary<string, bool> outDicBool, ref bool saveNeeded, Type targetType)
	{
		// Union of the keys from both tables; the Contains checks keep each key once, at linear
		// cost per lookup.
		List<string> listTotalKeys=new List<string>();
		
		if (htCloud==null)
		{
			//in editor
			saveNeeded=true;
		}
		else
		{
			foreach(string key in htCloud.Keys)
			{
				if (!listTotalKeys.Contains(key))
				{
					listTotalKeys.Add(key);
				}
			}
		}
		
		if (htPlayerPrefs==null)
		{
			//just use cloud, no conflict
			if (htCloud!=null)
			{
				foreach(string key in htCloud.Keys)
				{
					if (targetType==typeof(float))
					{
						TryParseFloatToDic((string)htCloud[key], key, ref outDicFloat);
					}
					else if (targetType==typeof(int))
					{
						TryParseIntToDic((string)htCloud[key], key, ref outDicInt);
					}
					else if (targetType==typeof(bool))
					{
						TryParseBoolToDic((string)htCloud[key], key, ref outDicBool);
					}
				}
			}
		}
		else
		{
			// Player-prefs keys are only added to the union here; they are read only by the
			// resolution loop below, which also needs the cloud table.
			foreach(string key in htPlayerPrefs.Keys)
			{
				if (!listTotalKeys.Contains(key))
				{
					listTotalKeys.Add(key);
				}
			}
		}
		
		
		// Resolution runs only when both tables are present; with the cloud table alone, the
		// branch above has already filled the output.
		if (htCloud!=null && htPlayerPrefs!=null)
		{
			//resolve conflicts
			for(int i=0;i<listTotalKeys.Count;i++)
			{
				Debug.Log("resolving key: "+listTotalKeys[i]);
				
				//check for conflicts
				if (htCloud.ContainsKey(listTotalKeys[i]) && htPlayerPrefs.ContainsKey(listTotalKeys[i]))
				{
					if (targetType==typeof(float))
					{
						float tmpCloudVal;
						// An unparsable value counts as 0 here, whereas the single-source path
						// skips it. Cloud "5" against prefs "abc" gives 5, while cloud "-2"
						// against "abc" gives 0.
						if (!float.TryParse((string)htCloud[listTotalKeys[i]], out tmpCloudVal))
						{
							tmpCloudVal=0;
						}
						
						float tmpPlayerPrefsVal;
						if (!float.TryParse((string)htPlayerPrefs[listTotalKeys[i]], out tmpPlayerPrefsVal))
						{
							tmpPlayerPrefsVal=0;
						}
						
						// The comparison is strict, so a tie writes the player-prefs value, which
						// is then equal to the cloud one.
						if (tmpCloudVal>tmpPlayerPrefsVal)
						{
							outDicFloat[listTotalKeys[i]]=tmpCloudVal;
						}
						else
						{
							outDicFloat[listTotalKeys[i]]=tmpPlayerPrefsVal;
						}
						
						Debug.Log("cloud float: "+tmpCloudVal);
						Debug.Log("playerPrefs float: "+tmpPlayerPrefsVal);
					}
					else if (targetType==typeof(int))
					{
						int tmpCloudVal;
						if (!int.TryParse((string)htCloud[listTotalKeys[i]], out tmpCloudVal))
						{
							tmpCloudVal=0;
						}
						
						int tmpPlayerPrefsVal;
						if (!int.TryParse((string)htPlayerPrefs[listTotalKeys[i]], out tmpPlayerPrefsVal))
						{
							tmpPlayerPrefsVal=0;
						}
						
						if (tmpCloudVal>tmpPlayerPrefsVal)
						{
							outDicInt[listTotalKeys[i]]=tmpCloudVal;
						}
						else
						{
							outDicInt[listTotalKeys[i]]=tmpPlayerPrefsVal;
						}
						
						Debug.Log("cloud int: "+tmpCloudVal);
						Debug.Log("playerPrefs int: "+tmpPlayerPrefsVal);
					}
					else if (targetType==typeof(bool))
					{
						bool tmpCloudVal;
						if (!bool.TryParse((string)htCloud[listTotalKeys[i]], out tmpCloudVal))
						{
							tmpCloudVal=false;
						}
						
						bool tmpPlayerPrefsVal;
						if (!bool.TryParse((string)htPlayerPrefs[listTotalKeys[i]], out tmpPlayerPrefsVal))
						{
							tmpPlayerPrefsVal=false;
						}
						
						// Bools merge with OR: true on either side wins, and an unparsable side
						// counts as false.
						if (tmpCloudVal || tmpPlayerPrefsVal)
						{
							outDicBool[listTotalKeys[i]]=true;
						}
						else
						{
							outDicBool[listTotalKeys[i]]=false;
						}
						
						Debug.Log("cloud bool: "+tmpCloudVal);
						Debug.Log("playerPrefs bool: "+tmpPlayerPrefsVal);
					}
				}
				//just load normally, no conflict
				else
				{
					// Here the key is on exactly one side; an unparsable value leaves any existing
					// output entry unchanged.
					if (htCloud.ContainsKey(listTotalKeys[i]))
					{
						if (targetType==typeof(float))
						{
							TryParseFloatToDic((string)htCloud[listTotalKeys[i]], listTotalKeys[i], ref outDicFloat);
							Debug.Log("cloud float: "+(string)htCloud[listTotalKeys[i]]);
						}
						else if (targetType==typeof(int))
						{
							TryParseIntToDic((string)htCloud[listTotalKeys[i]], listTotalKeys[i], ref outDicInt);
							Debug.Log("cloud int: "+(string)htCloud[listTotalKeys[i]]);
						}
						else if (targetType==typeof(bool))
						{
							TryParseBoolToDic((string)htCloud[listTotalKeys[i]], listTotalKeys[i], ref outDicBool);
							Debug.Log("cloud bool: "+(string)htCloud[listTotalKeys[i]]);
						}
					}
					else if (htPlayerPrefs.ContainsKey(listTotalKeys[i]))
					{
						if (targetType==typeof(float))
						{
							TryParseFloatToDic((string)htPlayerPrefs[listTotalKeys[i]], listTotalKeys[i], ref outDicFloat);
							Debug.Log("playerPrefs float: "+(string)htPlayerPrefs[listTotalKeys[i]]);
						}
						else if (targetType==typeof(int))
						{
							TryParseIntToDic((string)htPlayerPrefs[listTotalKeys[i]], listTotalKeys[i], ref outDicInt);
							Debug.Log("playerPrefs int: "+(string)htPlayerPrefs[listTotalKeys[i]]);
						}
						else if (targetType==typeof(bool))
						{
							TryParseBoolToDic((string)htPlayerPrefs[listTotalKeys[i]], listTotalKeys[i], ref outDicBool);
							Debug.Log("playerPrefs bool: "+(string)htPlayerPrefs[listTotalKeys[i]]);
						}
					}
				}
				
				// Logs the stored result only if the key is in the output, so a skipped unparsable
				// value logs nothing here.
				if (targetType==typeof(float) && outDicFloat.ContainsKey(listTotalKeys[i]))
				{
					Debug.Log("saved float: "+outDicFloat[listTotalKeys[i]]);
				}
				else if (targetType==typeof(int) && outDicInt.ContainsKey(listTotalKeys[i]))
				{
					Debug.Log("saved int: "+outDicInt[listTotalKeys[i]]);
				}
				else if (targetType==typeof(bool) && outDicBool.ContainsKey(listTotalKeys[i]))
				{
					Debug.Log("saved bool: "+outDicBool[listTotalKeys[i]]);
				}
				
			}
			
			saveNeeded=true;
		}
	}
	
	/// <summary>
	/// Writes the parsed value under key, overwriting any earlier entry, and leaves the dictionary
	/// as it was when parsing fails. float.TryParse without a format provider uses the current
	/// culture.
	/// </summary>
	protected void TryParseFloatToDic(string floatString, string key, ref Dictionary<string, float> outDic)
	{
		float tmp;
		if (float.TryParse(floatString,out tmp))
		{
			outDic[key]=tmp;
		}
	}
	
	protected void TryParseIntToDic(string intString, string key, ref Dictionary<string, int> outDic)
	{
		int tmp;
		if (int.TryParse(intString, out tmp))
		{
			outDic[key]=tmp;
		}
	}
	
	protected void TryParseBoolToDic(string boolString, string key, ref Dictionary<string, bool> outDic)
	{
		bool tmp;
		if (bool.TryParse(boolString, out tmp))
		{
			outDic[key]=tmp;
		}
	}
}
