/*
 * Represents one mission on the map. On enable it fetches the mission list for missionType and
 * indexes it by missionID to show the medals, the passed or unpassed planet art and the lock
 * state. ShowWindow and PlayTween are enabled only when the mission is unlocked. Pressing selects
 * the mission in ProgressManager. Releasing shows the not-enough-medals element, updates a locked
 * mission whose star requirement is met, or opens the window and highlights this button among its
 * siblings. The highlight pulses in Update until DisableSelection restores the colour.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionSelectButton : MonoBehaviour {
	
	public UISprite						background;
	public  MapWindow					mapWindow;
	public GameObject					elementToShowIfNotEnoughMedals; 
	public GameObject					missionButtonRoot;
	public Color 						selectedColor;
    public UISprite[]                   stars;
    public GameObject                   lockImage;
    public UILabel                      requiredMedalsLabel;
    public GameObject                   requiredMedalsObj;

	public ProgressManager.MissionType	missionType;
	public int 							missionID;
	

	private UIButton					uiButton;
	private UISprite					buttonImg;
	private UIButtonOffset				buttonOffsetComp;
	private bool						isSelected = false;
	private float						m_fLerpPosition = 0f;
	private Color						originalLerpColor;
	private float 						timeToLerp = 2f;
	private int 						lerpDirection = 1; //1 = forward -1 = reverse
	private List<ProgressManager.MissionConfig.Mission> missionSet = new List<ProgressManager.MissionConfig.Mission>();

	void Awake()
	{
		uiButton 			= GetComponent<UIButton>();
		// Colour changes go to the sprite on the button's tween target, and its starting colour is
		// kept so DisableSelection can restore it.
		buttonImg			= uiButton.tweenTarget.GetComponent<UISprite>();
		originalLerpColor	= buttonImg.color;
	}
	
	// Use this for initialization
    void OnEnable()
    {
		// missionID indexes this list, so it must be less than the list's count.
		missionSet = ProgressManager.singleton.SelectMissionSet(missionType);

        if (missionSet[missionID].isLocked)
        {
            GetComponent<ShowWindow>().enabled = false;
            GetComponent<PlayTween>().enabled = false;

        } else if (!missionSet[missionID].isLocked)
        {
            GetComponent<ShowWindow>().enabled = true;
            GetComponent<PlayTween>().enabled = true;

		}
		CheckMedals();
		CheckIfPassedLevel();
	}
	public void UpdateMissions()
	{
		// After ProgressManager updates this mission's status, the planet art and lock display are
		// applied again.
		ProgressManager.singleton.UpdateMissionStatus(missionType, missionID);	
		CheckIfPassedLevel();
	}
	void CheckMedals()
	{	
		int indx = 0;
		// Each mission star maps to stars by position, so stars needs at least as many entries as
		// the mission has stars.
		foreach(ProgressManager.MissionStar missionMedal in missionSet[missionID].stars)
		{
            if (missionMedal.isPassed)
            {		
                            stars[indx].spriteName = "Medal_gold_active";
            }
            else
            {
                        stars[indx].spriteName = "Medal_brown_active";
            }
			indx ++;
		}
	}
	void CheckIfPassedLevel()
	{
        Debug.Log("Checkinh Passed Level ");
		if(background)
		{	
			background.spriteName = missionSet[missionID].isPassed ?"Planet_Gold_active": "Planet_Brown_active"; 
		}

        // A locked mission shows the lock and the number of stars needed to unlock it; otherwise
        // the lock and both required-medals objects are hidden.
        if (missionSet != null && missionID < missionSet.Count && missionSet[missionID].isLocked)
        {
            if (lockImage != null)
            {
                lockImage.SetActive(true);
            }
            if (requiredMedalsLabel != null)
            {
                requiredMedalsLabel.cachedGameObject.SetActive(true);
                requiredMedalsLabel.text = missionSet[missionID].unlockStarCount.ToString();
            }

            if (requiredMedalsObj)
            {
                requiredMedalsObj.SetActive(true);
            }
        }
        else
        {
            if (lockImage != null)
            {
                lockImage.SetActive(false);
            }
            if (requiredMedalsObj)
            {
                requiredMedalsObj.SetActive(false);
            }
            if (requiredMedalsLabel)
            {
                requiredMedalsLabel.cachedGameObject.SetActive(false);
            }
        }      
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( isSelected && uiButton != null)
		{
			//button lerp to selectedColor
			float lerpTimeScale = 1.0f/timeToLerp;
			// With timeToLerp 2 and a 0.5 s frame, the position moves 0.25 per frame, so it
			// reaches 1 after 2 s and then runs back.
			m_fLerpPosition += Time.deltaTime*lerpTimeScale*lerpDirection;
			
			buttonImg.color = Color.Lerp(originalLerpColor, selectedColor, m_fLerpPosition);
			
			// The direction flips once the position passes either end; Color.Lerp clamps the small
			// overshoot to 0..1.
			if( m_fLerpPosition >= 1f || m_fLerpPosition < 0f)
			{
				lerpDirection = lerpDirection *-1;
			}
			
		}
	}
	
	void OnPress(bool b)
	{
		// NGUI sends OnPress(true) on press and OnPress(false) on release, so the press branch
		// below has already selected this mission.
		if( !b )
		{	
            // A locked mission that needs more stars than the player owns shows the warning; once
            // the requirement is met, it is updated instead of opened.
            if (missionSet[missionID].isLocked && missionSet[missionID].unlockStarCount > ProgressManager.singleton.GetCurrentStarCount())
			{
				elementToShowIfNotEnoughMedals.SetActive(true);
			}
            else if (missionSet[missionID].isLocked && missionSet[missionID].unlockStarCount <= ProgressManager.singleton.GetCurrentStarCount())
            {
                UpdateMissions();
            }
            else
			{
				ShowWindow sw = GetComponent<ShowWindow>();
			
				// Re-enables and fires ShowWindow if the press branch left it disabled.
				if( sw != null && !sw.enabled)
				{
					sw.enabled = true;
					sw.OnClick();
				}
				// get the other buttons and disable them
				if( missionButtonRoot != null)
				{
					MissionSelectButton[] missionButtons = missionButtonRoot.transform.GetComponentsInChildren<MissionSelectButton>();
					foreach(MissionSelectButton missionButton in missionButtons)
					{
						// Only enabled sibling buttons are cleared before this one starts pulsing.
						if( missionButton.GetComponent<UIButton>().isEnabled )
						{
							missionButton.DisableSelection();
						}
					}
				}
				EnableSelection();
			}
		}
		// Update the description window with the current select button index
		if( b )
		{
            // Syncs ShowWindow and PlayTween with the lock state before the click reaches them.
            if (missionSet[missionID].isLocked)
            {
                GetComponent<ShowWindow>().enabled = false;
                GetComponent<PlayTween>().enabled = false;

            }else if(!missionSet[missionID].isLocked)
            {
                GetComponent<ShowWindow>().enabled = true;
                GetComponent<PlayTween>().enabled = true;

            }
			OnMissionClick();
		}
	}
	void OnMissionClick()
	{
		ProgressManager.singleton.SelectMission(missionType, missionID);
	}
	
	public void EnableSelection()
	{
		// Restarts the pulse from the original colour, moving toward selectedColor.
		lerpDirection = 1;
		m_fLerpPosition = 0;
		isSelected = true;
	}
	
	public void DisableSelection()
	{
		isSelected = false;
		
		if( buttonImg != null )
		{
			buttonImg.color = originalLerpColor;
		}
	}
}
