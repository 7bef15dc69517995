using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress: the mission database (from missionTable), earned medals, the currency
/// banks and the selected mission. It survives level loads and keeps its state in PlayerPrefs.
/// </summary>
public class ProgressManager : SingletonMonoBehaviour<ProgressManager>
{
	// the values are sprite names too ("Icon_Medal_" + value); append new ones at the end
	public enum StarType
	{
		PASS_LEVEL = 0,
		NO_DAMAGE_TO_SHIELD,
		NO_DAMAGE_TO_SHIELD_GENERATOR,
		DONT_DIE,
		DONT_USE_SPECIALS,
		NO_DAMAGE_TO_COLONY,
		NO_TOWERS,
		PASS_LEVEL_X_TIME,
		SCORE_AT_LEAST
	}
	
	public enum MissionType
	{
		CAMPAIGN = 0,
		BONUS
	}
	
	[Serializable]
	public class MissionStar
	{
		public StarType	starType;
		public string	starPassValue;
		public bool		isPassed;
		public bool		isAlreadyEarned;
	}
	
	[Serializable]
	public class MissionConfig
	{
		[Serializable]
		public class Mission
		{
			public int				id;
			public string			title;
			public string			description;
			public string			mainObjectives;
			public string			secondaryObjectives;
			public string			sceneToLoad;
			public MissionStar[]	stars;
			public bool				isLocked;
			public bool				isPassed;
			public int				unlockStarCount;
		}
		
		public MissionType		missionType;
		public List<Mission>	missions = new List<Mission>();
	}
	
	[Serializable]
	public class StarTypesStrings
	{
		public StarType	starType;
		public string	description;
	}
	
	// set | id | title | description | main objective | secondary objective | scene | medals to unlock | three medals as type:pass value
	static readonly string[] missionTable = {
		"CAMPAIGN|1|First Contact|Debris is falling on the colony.|Clear every wave.|Keep the shield up.|Mission1|0|PASS_LEVEL:|DONT_DIE:|SCORE_AT_LEAST:5000",
		"CAMPAIGN|2|Hold the Line|The first raiders are coming.|Clear every wave.|Finish in time.|Mission2|2|PASS_LEVEL:|NO_DAMAGE_TO_SHIELD:80|PASS_LEVEL_X_TIME:300",
		"CAMPAIGN|3|Bare Hands|The towers are offline.|Clear every wave.|Fight without help.|Mission3|4|PASS_LEVEL:|NO_TOWERS:|DONT_USE_SPECIALS:",
		"CAMPAIGN|4|Colony Guard|The raiders go for the colony.|Clear every wave.|Save the colony.|Mission4|6|PASS_LEVEL:|NO_DAMAGE_TO_COLONY:50|SCORE_AT_LEAST:20000",
		"CAMPAIGN|5|The Snake|A boss is closing in.|Destroy the boss.|Stay alive.|Mission5|9|PASS_LEVEL:|DONT_DIE:|PASS_LEVEL_X_TIME:400",
		"BONUS|1|Junkyard|A field of junk drifts by.|Clear every wave.|Score high.|Bonus1|3|PASS_LEVEL:|SCORE_AT_LEAST:10000|DONT_DIE:",
		"BONUS|2|Last Stand|Nothing but enemies.|Clear every wave.|Fight without help.|Bonus2|8|PASS_LEVEL:|NO_TOWERS:|DONT_USE_SPECIALS:"
	};
	
	public MissionConfig.Mission	selectedMission;
	public MissionType				selectedMissionType;
	public bool						openAllMissions;
	
	public StarTypesStrings[] starDescriptions = {
		Describe( StarType.PASS_LEVEL, "Complete the mission" ),
		Describe( StarType.NO_DAMAGE_TO_SHIELD, "Keep the shield above (%): " ),
		Describe( StarType.NO_DAMAGE_TO_SHIELD_GENERATOR, "Keep the shield generator above (%): " ),
		Describe( StarType.DONT_DIE, "Do not lose the ship" ),
		Describe( StarType.DONT_USE_SPECIALS, "Use no special weapon" ),
		Describe( StarType.NO_DAMAGE_TO_COLONY, "Keep the colony above (%): " ),
		Describe( StarType.NO_TOWERS, "Build no defences" ),
		Describe( StarType.PASS_LEVEL_X_TIME, "Win within (s): " ),
		Describe( StarType.SCORE_AT_LEAST, "Score more than: " )
	};
	
	public ShopManager.Currency[] currencies = {
		new ShopManager.Currency( ShopManager.CurrencyID.IGC, 0 ),
		new ShopManager.Currency( ShopManager.CurrencyID.SPACE_BUCK, 0 )
	};
	
	// one list of missions per MissionType
	private MissionConfig[]	missionConfigs;
	private int				boughtMedals;
	
	static StarTypesStrings Describe( StarType type, string description )
	{
		StarTypesStrings s = new StarTypesStrings();
		s.starType = type;
		s.description = description;
		return s;
	}
	
	protected override void Awake ()
	{
		base.Awake();
		// the menu level builds a new one on every load; the kept one wins
		if ( singleton != this )
		{
			return;
		}
		
		foreach ( ShopManager.Currency currency in currencies )
		{
			ulong bank;
			if ( ulong.TryParse( PlayerPrefs.GetString( currency.id.ToString() ), out bank ) )
			{
				currency.bank = bank;
			}
		}
		boughtMedals = PlayerPrefs.GetInt( "BoughtMedals" );
		openAllMissions = PlayerPrefs.GetInt( "OpenAllMissions" ) == 1;
		InitMissionDatabase( true );
	}
	
	/// <summary>
	/// Rebuilds the missions from the table; with loadProgress the saved passes and medals are put
	/// back. A mission stays locked until enough medals are earned, unless openAllMissions.
	/// </summary>
	public void InitMissionDatabase( bool loadProgress )
	{
		// the lists are refilled in place: the map's buttons hold them
		if ( missionConfigs == null )
		{
			missionConfigs = new MissionConfig[2];
			for ( int i = 0; i < missionConfigs.Length; i++ )
			{
				missionConfigs[i] = new MissionConfig();
				missionConfigs[i].missionType = (MissionType)i;
			}
		}
		foreach ( MissionConfig config in missionConfigs )
		{
			config.missions.Clear();
		}
		
		foreach ( string row in missionTable )
		{
			string[] values = row.Split( '|' );
			MissionConfig.Mission mission = new MissionConfig.Mission();
			MissionType type = (MissionType)Enum.Parse( typeof(MissionType), values[0] );
			mission.id = int.Parse( values[1] );
			mission.title = values[2];
			mission.description = values[3];
			mission.mainObjectives = values[4];
			mission.secondaryObjectives = values[5];
			mission.sceneToLoad = values[6];
			mission.unlockStarCount = int.Parse( values[7] );
			mission.stars = new MissionStar[values.Length - 8];
			
			// saved as bit 0 = passed, bit 1 + n = medal n earned
			int saved = loadProgress ? PlayerPrefs.GetInt( SaveKey( type, missionConfigs[(int)type].missions.Count ) ) : 0;
			mission.isPassed = (saved & 1) != 0;
			for ( int i = 0; i < mission.stars.Length; i++ )
			{
				string[] star = values[8 + i].Split( ':' );
				mission.stars[i] = new MissionStar();
				mission.stars[i].starType = (StarType)Enum.Parse( typeof(StarType), star[0] );
				mission.stars[i].starPassValue = star[1];
				mission.stars[i].isPassed = mission.stars[i].isAlreadyEarned = (saved & (2 << i)) != 0;
			}
			missionConfigs[(int)type].missions.Add( mission );
		}
		
		UnlockMissions();
		
		// a selected mission is found again in the new lists
		if ( selectedMission != null )
		{
			SelectMission( selectedMissionType, SelectMissionSet( selectedMissionType ).FindIndex( m => m.id == selectedMission.id ) );
		}
	}
	
	static string SaveKey( MissionType type, int index )
	{
		return "Mission_" + type + "_" + index;
	}
	
	void UnlockMissions()
	{
		int starCount = GetCurrentStarCount();
		foreach ( MissionConfig config in missionConfigs )
		{
			foreach ( MissionConfig.Mission mission in config.missions )
			{
				mission.isLocked = !openAllMissions && mission.unlockStarCount > starCount;
			}
		}
	}
	
	public List<MissionConfig.Mission> SelectMissionSet( MissionType type )
	{
		return missionConfigs[(int)type].missions;
	}
	
	public void SelectMission( MissionType type, int missionIndex )
	{
		List<MissionConfig.Mission> missions = SelectMissionSet( type );
		selectedMissionType = type;
		selectedMission = missionIndex >= 0 && missionIndex < missions.Count ? missions[missionIndex] : null;
	}
	
	/// <summary>
	/// Unlocks the mission once the medal count reaches its unlock count.
	/// </summary>
	public void UpdateMissionStatus( MissionType type, int missionIndex )
	{
		MissionConfig.Mission mission = SelectMissionSet( type )[missionIndex];
		if ( mission.isLocked && GetCurrentStarCount() >= mission.unlockStarCount )
		{
			mission.isLocked = false;
		}
	}
	
	/// <summary>
	/// After a session: marks the selected mission passed, keeps the medals won (the stars
	/// SessionManager.CheckStars flagged) as earned, unlocks what the new medal count opens and saves.
	/// </summary>
	public void UpdateSelectedMissionPassedStatus( bool passed )
	{
		if ( selectedMission == null || !passed )
		{
			return;
		}
		
		selectedMission.isPassed = true;
		foreach ( MissionStar star in selectedMission.stars )
		{
			if ( star.isPassed )
			{
				star.isAlreadyEarned = true;
			}
		}
		
		if ( selectedMissionType == MissionType.CAMPAIGN && selectedMission.id == 5 )
		{
			PlayerPrefs.SetInt( "IsMission5Passed", 1 );
		}
		
		UnlockMissions();
		Save();
	}
	
	/// <summary>
	/// The medals earned in all missions plus the medals bought.
	/// </summary>
	public int GetCurrentStarCount()
	{
		int count = boughtMedals;
		foreach ( MissionConfig config in missionConfigs )
		{
			foreach ( MissionConfig.Mission mission in config.missions )
			{
				foreach ( MissionStar star in mission.stars )
				{
					if ( star.isAlreadyEarned )
					{
						count++;
					}
				}
			}
		}
		return count;
	}
	
	public void AddMedals( int count )
	{
		boughtMedals += count;
	}
	
	public string GetStarDescription( StarType type, string passValue )
	{
		foreach ( StarTypesStrings starTypeStr in starDescriptions )
		{
			if ( starTypeStr.starType == type )
			{
				return starTypeStr.description + passValue;
			}
		}
		return null;
	}
	
	public ShopManager.Currency GetCurrency( ShopManager.CurrencyID id )
	{
		foreach ( ShopManager.Currency currency in currencies )
		{
			if ( currency.id == id )
			{
				return currency;
			}
		}
		return null;
	}
	
	public void AddToBank( ShopManager.CurrencyID id, ulong amount )
	{
		GetCurrency( id ).bank += amount;
	}
	
	public void Save()
	{
		foreach ( ShopManager.Currency currency in currencies )
		{
			PlayerPrefs.SetString( currency.id.ToString(), currency.bank.ToString() );
		}
		PlayerPrefs.SetInt( "BoughtMedals", boughtMedals );
		PlayerPrefs.SetInt( "OpenAllMissions", openAllMissions ? 1 : 0 );
		
		foreach ( MissionConfig config in missionConfigs )
		{
			for ( int i = 0; i < config.missions.Count; i++ )
			{
				MissionConfig.Mission mission = config.missions[i];
				int saved = mission.isPassed ? 1 : 0;
				for ( int s = 0; s < mission.stars.Length; s++ )
				{
					saved |= mission.stars[s].isAlreadyEarned ? 2 << s : 0;
				}
				PlayerPrefs.SetInt( SaveKey( config.missionType, i ), saved );
			}
		}
	}
	
	/// <summary>
	/// Forgets every pass, medal, balance, the nukes, the opened missions and the saved inventory.
	/// </summary>
	public void ClearAllProgress()
	{
		foreach ( ShopManager.Currency currency in currencies )
		{
			currency.bank = 0;
		}
		boughtMedals = 0;
		openAllMissions = false;
		selectedMission = null;
		PlayerPrefs.SetInt( "IsMission5Passed", 0 );
		PlayerPrefs.SetInt( "NukeCount", 0 );
		PlayerPrefs.SetString( Inventory.SAVE_KEY, string.Empty );
		InitMissionDatabase( false );
		Save();
	}
}
