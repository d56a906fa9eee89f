/*
 * Polls every frame for the main expansion file through GooglePlayDownloader. It loads
 * AdsMainScene once the file exists and starts a download the first time the file is missing.
 */
using UnityEngine;

public class OBBManager : MonoBehaviour 
{
	public GameObject canvasInfo;

	enum OBBFileStatus
	{
		None,
		Downloading,
		Downloaded
	}

	private OBBFileStatus obbFileStatus;

	// Update is called once per frame
	void Update () 
	{
		var externalStoragePath = GooglePlayDownloader.GetExpansionFilePath();
		
		// Without external storage, the info canvas is shown and the error is logged again every
		// frame.
		if(externalStoragePath == null)
		{
			Debug.LogError("EXTERNAL STORAGE is not available!");

			if(canvasInfo != null)
			{
				canvasInfo.SetActive(true);
			}
		}
		else
		{
			var obbPath = GooglePlayDownloader.GetMainOBBPath(externalStoragePath);

			// Once the status is Downloaded, later frames with the file present take no branch, so
			// the scene load happens only once.
			if(obbPath != null && obbFileStatus != OBBFileStatus.Downloaded)
			{
				Debug.Log("MAIN OBB FILE is downloaded! Start Game.");
				obbFileStatus = OBBFileStatus.Downloaded;
                UnityEngine.SceneManagement.SceneManager.LoadScene("AdsMainScene");
			}
			else if(obbPath == null && obbFileStatus == OBBFileStatus.Downloading)
			{
				Debug.Log("MAIN OBB FILE is still downloading! Resume downloading.");
				// Called every frame for as long as the file is still missing.
				GooglePlayDownloader.FetchOBB();
			}
			else if(obbPath == null && obbFileStatus == OBBFileStatus.None)
			{
				Debug.Log("MAIN OBB FILE is not found! Attempt to download it...");
				obbFileStatus = OBBFileStatus.Downloading;
				GooglePlayDownloader.FetchOBB();
			}
		}
	}
}
