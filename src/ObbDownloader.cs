/*
 * Checks whether the data path ends in "obb": if so, it loads the next scene, and if not, it
 * requests the file through GooglePlayDownloader. When the app resumes after a request, it checks
 * the path again and shows the failure group if it still doesn't end in "obb". The button handler
 * hides both groups and requests again.
 */
using UnityEngine;

public class ObbDownloader : MonoBehaviour 
{
	[SerializeField] private GameObject _externalStorageNotAvailableGroup;
	[SerializeField] private GameObject _downloadButtonGroup;
	[SerializeField] private GameObject _downloadFailedGroup;

	private bool _downloadAttemptBegun;

	public void Start(){
		SetActiveDownloadFailedGroup(false);
		SetActiveDownloadGroup(false);
		if(Application.dataPath.Substring(Application.dataPath.Length - 3).Equals("obb")){
			Application.LoadLevel(Application.loadedLevel + 1);
		}else{
			_downloadAttemptBegun = true;
			GooglePlayDownloader.FetchOBB();
		}
	}

	public void OnApplicationPause(bool pausing){
		// Acts only on resume after a fetch was requested, so pauses before any attempt change
		// nothing.
		if(!pausing && _downloadAttemptBegun){
			if(Application.dataPath.Substring(Application.dataPath.Length - 3).Equals("obb")){
				Application.LoadLevel(Application.loadedLevel + 1);
			}else{
				SetActiveDownloadFailedGroup(true);
			}
		}
	}

	private void SetActiveDownloadFailedGroup(bool active){
		NGUITools.SetActive(_downloadFailedGroup,active);
	}
	private void SetActiveDownloadGroup(bool active){
		NGUITools.SetActive(_downloadButtonGroup,active);
	}

	public void DownloadButtonClicked(){
		SetActiveDownloadFailedGroup(false);
		SetActiveDownloadGroup(false);
		_downloadAttemptBegun = true;
		GooglePlayDownloader.FetchOBB();
	}
}
