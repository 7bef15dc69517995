/*
 * Holds the game's store and service identifiers and three lookups over the product list.
 * ProductIdentifiers is the one ordered list they all read: IsProductConsumable checks only its
 * first 19 entries, IdentifierToID turns a matching position straight into a PRODUCTID, and
 * ConsumambleType sorts an identifier by substring alone. The PRODUCTID enum must keep the same
 * order as the array, because that lookup is a plain cast of the index.
 */
using UnityEngine;

public static class Configuration
{
	public static string		LeaderBoardID			= "";
	public static string		AchievementID			= "";
	
	/// <summary>
	/// Order matters here. Each entry's position is its PRODUCTID value, and only the first 19
	/// entries (bucks, igc, nukes, medals) are accepted by IsProductConsumable. The six after them
	/// are not.
	/// </summary>
	public static string[]		ProductIdentifiers		= new string[]
	{
		"com.galredor.planetdefender.bucks",
		"com.galredor.planetdefender.double_bucks",
		"com.galredor.planetdefender.stack_of_bucks",
		"com.galredor.planetdefender.pile_of_bucks",
		"com.galredor.planetdefender.huge_pile_of_bucks",
		"com.galredor.planetdefender.igc",
		"com.galredor.planetdefender.double_igc",
		"com.galredor.planetdefender.stack_of_igc",
		"com.galredor.planetdefender.pile_of_igc",
		"com.galredor.planetdefender.huge_pile_of_igc",
		"com.galredor.planetdefender.basic_nukes",
		"com.galredor.planetdefender.doublenukes",
		"com.galredor.planetdefender.stackofnukes",
		"com.galredor.planetdefender.pileofnukes",
		"com.galredor.planetdefender.hugenukepile",
		"com.galredor.planetdefender.rookie_medals",
		"com.galredor.planetdefender.corporal_medals",
		"com.galredor.planetdefender.liutenant_medals_set",
		"com.galredor.planetdefender.warhero_medals_set",
		"com.galredor.planetdefender.open_missions",
		"com.galredor.planetdefender.unlock",
		"com.galredor.planetdefender.start_random_special",
		"com.galredor.planetdefender.start_with_boost",
		"com.galredor.planetdefender.multiplier2",
		"com.galredor.planetdefender.money2"
	};
	
	public static string		Version					= "1.0.0";
	public static string		documentationURL		= "http://www.imagitechdj.com/ios-sdk-unity/";
	
	public static bool IsProductConsumable(string productID)
	{
		// Only indexes 0 to 18 are scanned, so an identifier at index 19 or later, such as the one
		// ending in open_missions, returns false. A null productID throws on the CompareTo call.
		for(int i = 0; i < 19; i++)
		{
			if(productID.CompareTo(ProductIdentifiers[i]) == 0)
				return true;
		}
		
		return false;
	}
	
	public static string ConsumambleType(string productID)
	{
		// The checks run in this order and the first substring found wins. An identifier ending in
		// stack_of_igc gives IGC, one ending in hugenukepile gives NUKE, and one ending in unlock
		// matches none of them and gives null.
		if(productID.Contains("igc"))
			return "IGC";
		
		if(productID.Contains("bucks"))
			return "BUCKS";
		
		if(productID.Contains("nuke"))
			return "NUKE";
		
		if(productID.Contains("medals"))
			return "MEDALS";
		
		return null;
	}
	
	public static PRODUCTID IdentifierToID(string productName)
	{
		for(int i = 0; i < ProductIdentifiers.Length; i++)
		{
			// The index is cast directly. An identifier ending in pile_of_igc is found at index 8
			// and becomes PILE_OF_IGC (8), and no match returns NONE.
			if(productName.CompareTo(ProductIdentifiers[i]) == 0)
				return (PRODUCTID)i;
		}
		
		return PRODUCTID.NONE;
	}
	
	public class LEADERBOARDID
	{
		public const string PG_BONUS					= "PG.Bonus.";
		public const string PG_CAMPAIGN					= "PG.Campaign.Mission";
	}
	
	public static class Achievement
	{
		public const string FIRST_BLOOD					= "PG.Achievement.FirstBlood";
		public const string BUG_STOMPER					= "PG.Achievement.Bugstomper";
		public const string SWATTER						= "PG.Achievement.Swatter";
		public const string EXTERMINATOR				= "PG.Achievement.Exterminator";
		public const string JUST_BROOMING				= "PG.Achievement.Justbrooming";
		public const string COULD_USE_VACUUM			= "PG.Achievement.Couldusevacuum";
		public const string QUITE_MESSY					= "PG.Achievement.Quitemessy";
		public const string TRIBUTE						= "PG.Achievement.Tribute";
		public const string GOOD_WORK					= "PG.Achievement.Goodwork";
		public const string NATIONAL_HERO				= "PG.Achievement.Nationalhero";
		public const string MEDAL_HOARDER				= "PG.Achievement.Medalhoarder";
		public const string FIRST_BOSS					= "PG.Achievement.Firstboss";
		public const string SECOND_BOSS					= "PG.Achievement.Secondboss";
		public const string THIRD_BOSS					= "PG.Achievement.Thirdboss";
		public const string FINAL_BOSS					= "PG.Achievement.Finalboss";
		public const string NO_HITS						= "PG.Achievement.Nohits";
		public const string NO_DAMAGE_TO_COLONY			= "PG.Achievement.Colonydamage";
		public const string NO_DAMAGE_TO_GENERATOR		= "PG.Achievement.Generatordamage";
		public const string STEADY_HAND					= "PG.Achievement.Steadyhand";
		public const string KEEN_EYE					= "PG.Achievement.Keeneye";
		public const string MASTER_BREWER				= "PG.Achievement.Masterbrewer";
		public const string BULLET_SWARM				= "PG.Achievement.Bulletswarm";
	}
	
	/// <summary>
	/// Values 0 to 24 mirror the positions in ProductIdentifiers, and NONE (-1) marks an identifier
	/// that is not in the list.
	/// </summary>
	public enum PRODUCTID
	{
		NONE = -1,
		BUCKS = 0,
		DOUBLE_BUCKS,
		STACK_OF_BUCKS,
		PILE_OF_BUCKS,
		HUGE_PILE_OF_BUCKS,
		IGC,
		DOUBLE_IGC,
		STACK_OF_IGC,
		PILE_OF_IGC,
		HUGE_PILE_OF_IGC,
		BASIC_NUKE_SET,
		DOUBLE_NUKE_SET,
		STACK_OF_NUKES,
		PILE_OF_NUKES,
		HUGE_PILE_OF_NUKES,
		BASIC_MEDALS,
		DOUBLE_BASIC_MEDALS,
		LIUTENANT_MEDALS,
		WARHERO_MEDALS,
		OPEN_ALL_MISSIONS,
		WORLD_IS_YOURS,
		RANDOM_SPECIAL,
		START_WITH_RANDOM_BOOST,
		DOUBLE_MULTIPLIER,
		DOUBLE_MONEY
	}
	
	public enum PRODUCT_TYPE
	{
		CONSUMABLE = 0,
		NON_CONSUMABLE = 20
	}
}
