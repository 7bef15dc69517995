/*
 * Shows the thumbnail of the last gameplay recording and lets the player replay that recording or
 * open the Everyplay sharing dialog. The thumbnail is loaded from the session's stored path each
 * time the panel is enabled, and a successful load puts it on the UI texture. Before acting, both
 * buttons tag the recording with the current mission and score.
 */
using UnityEngine;

public class EveryPlayUI : MonoBehaviour
{
	public UITexture thumbnailTexture;
	public UIButton showlastRecordButton;
	public UIButton showmodalButton;
	Texture2D thumbnail;

	void Awake ()
	{
		UIEventListener.Get(this.showlastRecordButton.gameObject).onClick += ShowLastRecord;
		UIEventListener.Get(this.showmodalButton.gameObject).onClick += OpenModal;
		
		// The ready event is subscribed only where recording is supported, while OnDestroy
		// unsubscribes in every case.
		if(Everyplay.IsRecordingSupported())
		{
			Everyplay.ThumbnailReadyAtFilePath += ThumbnailReadyAtFilePath;
		}

	}

	void OnDestroy ()
	{
		UIEventListener.Get(this.showlastRecordButton.gameObject).onClick -= ShowLastRecord;
		UIEventListener.Get(this.showmodalButton.gameObject).onClick -= OpenModal;
		
		Everyplay.ThumbnailReadyAtFilePath -= ThumbnailReadyAtFilePath;
	}

	void ThumbnailError(string error)
	{
		Debug.Log("Thumbnail loading failed: " + error);
	}

	void OnEnable()
	{
		Everyplay.LoadThumbnailFromFilePath(SessionManager.Instance.ThumbnailPath, ThumbnailSuccess, ThumbnailError);
	}

	void ThumbnailReadyAtFilePath(string path)
	{
	}

	void ThumbnailSuccess(Texture2D texture)
	{
		// A null texture leaves whatever thumbnail was shown before.
		if(texture!=null)
		{
			this.thumbnail = texture;
			// assign thumbnail to ui texture
			thumbnailTexture.mainTexture = thumbnail;
			Debug.Log("Thumbnail texture Setted ");
		}
	}

	void ShowLastRecord(GameObject go)
	{		
		// The level tag is the mission type's name plus the mission id, so id 3 gives "<type>
		// Mission 3".
		string level= ProgressManager.singleton.selectedMissionType.ToString()+" Mission "+ProgressManager.singleton.selectedMission.id;
		
		Everyplay.SetMetadata("level", level);
		Everyplay.SetMetadata("Scores", SessionManager.Instance.GetCurrentScore());
		Everyplay.PlayLastRecording();
	}

	void OpenModal(GameObject go)
	{		
		string level= ProgressManager.singleton.selectedMissionType.ToString()+" Mission "+ProgressManager.singleton.selectedMission.id;
		
		Everyplay.SetMetadata("level", level);
		Everyplay.SetMetadata("Scores", SessionManager.Instance.GetCurrentScore());
		Everyplay.ShowSharingModal();
	}
}
