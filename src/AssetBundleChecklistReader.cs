/*
 * Works out which asset bundles must be downloaded and which levels and items are ready to play,
 * by comparing a local checklist file with a server checklist. Each checklist row is an id
 * followed by comma-separated fields; rows are stored as id-to-fields dictionaries. The compare
 * step picks Android entries whose server version is newer than the local one, or that have no
 * local entry. It queues the essential ones, then lists the local entries that were not queued as
 * ready. After downloads finish, WriteToLocalTextFile rewrites the local file with the completed
 * entries. The result dictionaries are instance fields that are never cleared, so repeated loads
 * on one instance add to the same collections.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleChecklistReader 
{
	/// <summary>
	/// Results of the last ParseVersions call, shared with CompareCheckLists, together with
	/// _versionLocal and _versionServer.
	/// </summary>
	private bool _resultParseLocal;
	private bool _resultParseServer;
	
	private bool _testingModeServerChecklist = false;
	
	private string _fileNameServer = "Assets/AssetBundles/AssetBundleCheckListServer.txt";
	private string _fileNameLocal = "Assets/AssetBundles/AssetBundleCheckListLocal.txt";	
	
	/// <summary>
	/// Maps id to its remaining fields, with the id column removed; a repeated id keeps the last
	/// row read.
	/// </summary>
	private Dictionary<string, string[]> _idInfoDicLocal = new Dictionary<string, string[]>();
	private Dictionary<string, string[]> _idInfoDicServer = new Dictionary<string, string[]>();
	
	
	/// <summary>
	/// Every essential bundle queued for download; _levelsToDownloadDic holds the level subset of
	/// it.
	/// </summary>
	private Dictionary<string, BundleInfo> _assetBundlesToDownloadDic = new Dictionary<string, BundleInfo>();
	/// <summary>
	/// Set by ParseVersions for one id at a time; CheckDownLoad reads _versionServer, so
	/// ParseVersions must run first.
	/// </summary>
	private int _versionLocal = -1;
	private int _versionServer = -1;
	
	private Dictionary<string, BundleInfo> _levelsReadyToPlayDic = new Dictionary<string, BundleInfo>();
	private Dictionary<string, BundleInfo> _itemsReadyToPlayDic = new Dictionary<string, BundleInfo>();
	private Dictionary<string, BundleInfo> _levelsToDownloadDic = new Dictionary<string, BundleInfo>();
	
    //http checklist is separated by newline and there is no space after the ", " if there are multiple tokens in one line
    const int _indexVersion = 0;
    /// <summary>
    /// Indices are into the field array without the id. For example,
    /// "lvl1,2,Essential,Level,Forest,1.5,Android" gives version "2", type "Essential", bundle type
    /// "Level", name "Forest", menu order "1.5" and platform "Android".
    /// </summary>
    const int _indexDownLoadType = 1;
    const int _indexAssetBundleType = 2;
    const int _indexName = 3;
    const int _indexMenuOrder = 4;
    const int _indexPlatform = 5;
	
	/// <summary>
	/// Parses the server checklist from a string and reads the local checklist from disk. The
	/// server rows are compared only if the local file loads, and the out parameters are the
	/// instance's own dictionaries.
	/// </summary>
	public void LoadCompareCheckListsServerMode(string serverLine, 
                                                out Dictionary<string, BundleInfo> assetBundlesToDownloadDic, 
                                                out Dictionary<string, BundleInfo> levelsReadyToPlayDic, 
                                                out Dictionary<string, BundleInfo> levelsToDownloadDic, 
                                                out Dictionary<string, BundleInfo> itemsReadyToPlayDic )
	{
		string[] checklistLines;
		
		string[] delimitersInString = {"\r\n"};
		
		// Splits only on CRLF, so a text using bare LF stays one line.
		checklistLines = serverLine.Split(delimitersInString, StringSplitOptions.None);				
		
		for(int iter = 0; iter < checklistLines.Length; iter++)
		{		
			// An empty or comma-free line gives an empty field array; its missing platform field
			// is caught later in CompareCheckLists, which skips the row.
			string[] infoStringArr = checklistLines[iter].Split(',');
			string[] valueArr = new string[infoStringArr.Length - 1];
			
			Array.Copy(infoStringArr, 1, valueArr, 0, infoStringArr.Length - 1);
			
			_idInfoDicServer[infoStringArr[0]] = valueArr;
		}
		
		if(Load(_fileNameLocal, CheckListType.Local))
		    CompareCheckLists();
		
		assetBundlesToDownloadDic = _assetBundlesToDownloadDic;
		levelsReadyToPlayDic = _levelsReadyToPlayDic;
		itemsReadyToPlayDic = _itemsReadyToPlayDic;
		levelsToDownloadDic = _levelsToDownloadDic;
	}
	
	public void LoadCompareCheckListsTestingMode(
                                    out Dictionary<string, BundleInfo> assetBundlesToDownloadDic, 
                                    out Dictionary<string, BundleInfo> levelsReadyToPlayDic, 
                                    out Dictionary<string, BundleInfo> levelsToDownloadDic, 
                                    out Dictionary<string, BundleInfo> itemsReadyToPlayDic)
	{
		// Short-circuit: the local file is read only if the server file loaded, and the comparison
		// runs only if both loaded.
		if(Load(_fileNameServer, CheckListType.Server) &&
		   Load(_fileNameLocal, CheckListType.Local))
		    CompareCheckLists();
		
		assetBundlesToDownloadDic = _assetBundlesToDownloadDic;
		levelsReadyToPlayDic = _levelsReadyToPlayDic;
		itemsReadyToPlayDic = _itemsReadyToPlayDic;
		levelsToDownloadDic = _levelsToDownloadDic;
	}
	
	public void LoadLocalChecklistOnly(
                                    out Dictionary<string, BundleInfo> assetBundlesToDownloadDic, 
                                    out Dictionary<string, BundleInfo> levelsReadyToPlayDic, 
                                    out Dictionary<string, BundleInfo> levelsToDownloadDic, 
                                    out Dictionary<string, BundleInfo> itemsReadyToPlayDic)
	{
		// Without a server list nothing is queued, so every valid local Item or Level entry
		// becomes ready to play.
		if(Load(_fileNameLocal, CheckListType.Local))
		    GetReadyToPlayArrsFromLocalChecklist();
		
		assetBundlesToDownloadDic = _assetBundlesToDownloadDic;
		levelsReadyToPlayDic = _levelsReadyToPlayDic;
		itemsReadyToPlayDic = _itemsReadyToPlayDic;
		levelsToDownloadDic = _levelsToDownloadDic;
	}
	
    /// <summary>
    /// Goes through every server id, then builds the ready-to-play lists from the local entries
    /// that were not queued.
    /// </summary>
    void CompareCheckLists()
    {
		foreach(string id in _idInfoDicServer.Keys)
		{
            Platform platformCrossCheck = Platform.Nothing;
			
			try
			{
                // An unknown platform name or a row too short to have a platform field is caught
                // here; the row is logged and skipped.
                platformCrossCheck = (Platform)Enum.Parse(typeof(Platform), _idInfoDicServer[id][_indexPlatform], true);
			}
			catch
			{
			    Debug.LogError("couldn't parse platform enum- " + id + " :" + string.Join(",", _idInfoDicServer[id]) + ", fix me!");
                continue;
			}

            // Only Android rows are considered for download.
            if (platformCrossCheck != Platform.Android) continue;
			
            ParseVersions(id);
			
			// Both versions parsed: download only if the server is newer; local 3 with server 5
			// queues it, 5 with 5 does not.
			if(_resultParseLocal && _resultParseServer)
			{
				if(_versionLocal < _versionServer)
			        CheckDownLoad(id);
			}
			else
			{
				// If a version is missing or unparsable, a download is checked only when the id
				// has no local row at all.
				if(!_idInfoDicLocal.ContainsKey(id))
				    CheckDownLoad(id);
			}
		}
		
        GetReadyToPlayArrsFromLocalChecklist();
    }
	
	/// <summary>
	/// Ids queued for download are skipped, so a level is never both ready and waiting to download.
	/// </summary>
	void GetReadyToPlayArrsFromLocalChecklist()
	{
		foreach(string id in _idInfoDicLocal.Keys)
		{
			if(_assetBundlesToDownloadDic.ContainsKey(id))
				continue;					
			
			// Skips the empty id that a blank line in the file produces.
			if(id == string.Empty)
				continue;			
			
			try 
			{				
				BundleInfo bundleInfo;
				// An unknown bundle type throws ArgumentException and is logged; Nothing rows are
				// ignored.
				AssetBundleType assetBundleType = (AssetBundleType)Enum.Parse(typeof(AssetBundleType), _idInfoDicLocal[id][_indexAssetBundleType], true);
				
				switch(assetBundleType)
				{
				case AssetBundleType.Nothing:
					break;
					
				case AssetBundleType.Item:
					if(ConvertInfoStringArrToBundleInfo(_idInfoDicLocal[id], out bundleInfo))
					    _itemsReadyToPlayDic[id] = bundleInfo;
					break;
					
				case AssetBundleType.Level:
					if(ConvertInfoStringArrToBundleInfo(_idInfoDicLocal[id], out bundleInfo))
					    _levelsReadyToPlayDic[id] = bundleInfo;					
					break;
					
				default:
					Debug.LogError("default switch case check download, fix me!");
					break;
				}
			}
			catch(ArgumentException)
			{
				Debug.LogError(_idInfoDicLocal[id][_indexAssetBundleType] + " is not a member of AssetBundleType enum");
			}
		}		
	}
	
	/// <summary>
	/// Builds a BundleInfo from a field array. Any parse failure logs an error and returns false
	/// with a default BundleInfo; name and platform are copied as raw strings.
	/// </summary>
	bool ConvertInfoStringArrToBundleInfo(string[] infoStringArr, out BundleInfo bundleInfo)
	{
		bundleInfo = new BundleInfo();
		
		int version;
		if(!Int32.TryParse(infoStringArr[_indexVersion], out version))
		{
			Debug.LogError("failure to parse version int, fix me!");
			return false;
		}
		
		DownLoadType downLoadType;
		try
		{
			downLoadType = (DownLoadType)Enum.Parse(typeof(DownLoadType), infoStringArr[_indexDownLoadType], true);
		}
		catch
		{
			Debug.LogError("failure to parse downLoadType, fix me!");
			return false;
		}
		
		AssetBundleType assetBundleType;
		try
		{
			assetBundleType = (AssetBundleType)Enum.Parse(typeof(AssetBundleType), infoStringArr[_indexAssetBundleType], true);
		}
		catch
		{
			Debug.LogError("failure to parse assetBundleType, fix me!");
			return false;
		}
		
		string name = string.Empty;
		
		float menuOrder;
		if(!float.TryParse(infoStringArr[_indexMenuOrder], out menuOrder))
		{
			Debug.LogError("failure to parse menuOrder float, fix me!");
			return false;
		}
		
		name = infoStringArr[_indexName];
		string platform = infoStringArr[_indexPlatform];
		
		bundleInfo = new BundleInfo(version, downLoadType, assetBundleType, name, menuOrder, platform);
		
		return true;
	}
	
	/// <summary>
	/// Parses the version field of this id from each list into the shared fields. An absent id or a
	/// failed parse sets the matching result flag to false.
	/// </summary>
	void ParseVersions(string id)
	{
		if(_idInfoDicLocal.ContainsKey(id))
		{
		    string[] localValueArr = _idInfoDicLocal[id];
		    _resultParseLocal = Int32.TryParse(localValueArr[_indexVersion], out _versionLocal);
		    if(!_resultParseLocal)
				Debug.LogError("local version string cannot be parsed to int!");
		}
		else
		{
			_resultParseLocal = false;
		}
		
		
		if(_idInfoDicServer.ContainsKey(id))
		{
		    string[] serverValueArr = _idInfoDicServer[id];
		    // On a failed parse TryParse leaves _versionServer at 0, which CheckDownLoad's
		    // positive-version check then rejects.
		    _resultParseServer = Int32.TryParse(serverValueArr[_indexVersion], out _versionServer);
		    if(!_resultParseServer)
				Debug.LogError("server version string cannot be parsed to int!");
		}
		else
		{
			_resultParseServer = false;
		}
	}
	
	/// <summary>
	/// Queues only Essential server rows; Nothing and DLC rows are ignored, and an unknown type
	/// name is logged.
	/// </summary>
	void CheckDownLoad(string id)
	{
		if(!_idInfoDicServer.ContainsKey(id))
		{
			Debug.LogError("serverDic doesn't contain this key, fix me");
			return;
		}
		
		try 
		{				
			DownLoadType downLoadType = (DownLoadType)Enum.Parse(typeof(DownLoadType), _idInfoDicServer[id][_indexDownLoadType], true);
				
			switch(downLoadType)
			{
			case DownLoadType.Nothing:
				break;
				
			case DownLoadType.Essential:
		        BundleInfo bundleInfo;
				
			    // Needs a positive server version, so a version of 0 or a failed parse never
			    // queues a download.
			    if(_versionServer > 0)				    
				{
					if(ConvertInfoStringArrToBundleInfo(_idInfoDicServer[id], out bundleInfo))
				    {
				    	_assetBundlesToDownloadDic[id] = bundleInfo;
						
						// Levels are also added to the level-only download list.
						if(bundleInfo.AssetBundleType == AssetBundleType.Level)
					        _levelsToDownloadDic[id] = bundleInfo;
				    }
				}				    
				break;
				
			case DownLoadType.DLC:
				break;
				
			default:
				Debug.LogError("default switch case check download, fix me!");
				break;
			}
		}
		catch(ArgumentException)
		{
			Debug.LogError(_idInfoDicServer[id][_indexDownLoadType] + " is not a member of DownLoadType enum");
		}
	}
		
	/// <summary>
	/// Reads a checklist file line by line into the chosen dictionary. Any exception, such as a
	/// missing file, is logged and returns false, so the caller skips the comparison.
	/// </summary>
	bool Load(string fileName, CheckListType checkListType)
	{
		try 
		{
			string line;
			// Encoding.Default is the platform's default text encoding.
			StreamReader streamReader = new StreamReader(fileName, Encoding.Default);
			
			using (streamReader)
			{
				do
				{
					line = streamReader.ReadLine();
					if (line != null)
					{					
						// Same row split as the server string: the first column is the id and the
						// rest become the field array.
						string[] infoStringArr = line.Split(',');
						string[] valueArr = new string[infoStringArr.Length - 1];
						
						Array.Copy(infoStringArr, 1, valueArr, 0, infoStringArr.Length - 1);	
						
						switch(checkListType)
						{
						case CheckListType.Local:
							_idInfoDicLocal[infoStringArr[0]] = valueArr;
							break;
						case CheckListType.Server:
							_idInfoDicServer[infoStringArr[0]] = valueArr;
							break;	
						default:
							Debug.LogError("default case fix me!");
							break;
						}
					}
				}
		        while (line != null);
				
			    streamReader.Close();
			    return true;
			}   
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
		    return false;
		}
	}
	
	/// <summary>
	/// Rewrites the local checklist in place, replacing the rows of the completed ids with fresh
	/// rows built from their BundleInfo.
	/// </summary>
	public void WriteToLocalTextFile(Dictionary<string, BundleInfo> downloadCompleteDic)
	{
		string[] lines = File.ReadAllLines(_fileNameLocal);
		
		string[] updatedLinesArr = UpdateWithDownLoadCompleteDicLines(lines, downloadCompleteDic);
		
		File.WriteAllLines(_fileNameLocal, updatedLinesArr);
	}
	
	string[] UpdateWithDownLoadCompleteDicLines(string[] checkListLocalLines, Dictionary<string, BundleInfo> downloadCompleteDic)
	{
		string[] newLinesArr = ConvertBundleInfoToStringArr(downloadCompleteDic);
		
		List<string> updatedLinesList = new List<string>();
		
		for(int iter = 0; iter < checkListLocalLines.Length; iter++)
		{
			string[] infoStringArr = checkListLocalLines[iter].Split(',');
			string id = infoStringArr[0];
			
			// Keeps only the local rows whose id did not complete, so completed ids do not appear
			// twice.
			if(!downloadCompleteDic.ContainsKey(id))
			{
				updatedLinesList.Add(checkListLocalLines[iter]);
			}
		}
		
		// Completed entries are appended at the end, not at their old positions.
		updatedLinesList.AddRange(newLinesArr);
		
		string[] finalArr = new string[updatedLinesList.Count];
		updatedLinesList.CopyTo(finalArr);
		
		return finalArr;
	}
	
	string[] ConvertBundleInfoToStringArr(Dictionary<string, BundleInfo> downloadCompleteDic)
	{
		string[] linesArr = new string[downloadCompleteDic.Keys.Count];
		int idx = 0;
		foreach(string id in downloadCompleteDic.Keys)
		{
			BundleInfo bundleInfo = downloadCompleteDic[id];
			// Writes the columns in the same order Load reads them, so a rewritten file parses
			// back with the same indices.
			linesArr[idx] = id + "," + bundleInfo.Version + "," + bundleInfo.DownLoadType + "," + bundleInfo.AssetBundleType + "," + bundleInfo.Name + "," + bundleInfo.MenuOrder + "," + bundleInfo.Platform;
			
			idx++;
		}
		
		return linesArr;
	}
	
	private enum CheckListType
	{
		Local,
		Server
	}
	
	private enum Platform
	{
		Nothing,
		Windows,
		Android,
		Iphone
	}
}
