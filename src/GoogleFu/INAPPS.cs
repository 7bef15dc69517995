/*
 * Builds the 25 in-app product rows once, when the static Instance is first used, and hands them
 * out by enum position. The private constructor calls Add in rowIds order. Add pairs each Google
 * Play id with the App Store id at the same index and appends the row, and GetRow indexes Rows by
 * the enum's integer value.
 */
using System.Collections.Generic;

namespace GoogleFu
{
	/// <summary>
	/// The in-app product sheet, one row per Configuration.PRODUCTID in the same order: the App
	/// Store id from Configuration.ProductIdentifiers, the Google Play id from PgStoreAssets, and
	/// the type and value that StoreManager gives on purchase.
	/// </summary>
	public sealed class INAPPS
	{
		public enum rowIds
		{
			BUCKS, DOUBLE_BUCKS, STACK_OF_BUCKS, PILE_OF_BUCKS, HUGE_PILE_OF_BUCKS,
			IGC, DOUBLE_IGC, STACK_OF_IGC, PILE_OF_IGC, HUGE_PILE_OF_IGC,
			BASIC_NUKE_SET, DOUBLE_NUKE_SET, STACK_OF_NUKES, PILE_OF_NUKES, HUGE_PILE_OF_NUKES,
			BASIC_MEDALS, DOUBLE_BASIC_MEDALS, LIUTENANT_MEDALS, WARHERO_MEDALS,
			OPEN_ALL_MISSIONS, WORLD_IS_YOURS, RANDOM_SPECIAL, START_WITH_RANDOM_BOOST, DOUBLE_MULTIPLIER, DOUBLE_MONEY
		}

		public static readonly INAPPS Instance = new INAPPS ();

		public List<INAPPSRow> Rows = new List<INAPPSRow> ();

		private INAPPS ()
		{
			// Currency, nuke and medal packs are consumable ("True") with their amount as text.
			// The unlocks from OPEN_ALL_MISSIONS on are "False" with value "0".
			Add (PgStoreAssets.BASIC_STACK_OF_BUCKS_PRODUCT_ID, "True", "1000", "BUCKS");
			Add (PgStoreAssets.DOUBLE_STACK_OF_BUCKS_PRODUCT_ID, "True", "2500", "BUCKS");
			Add (PgStoreAssets.STACK_OF_BUCKS_PRODUCT_ID, "True", "6000", "BUCKS");
			Add (PgStoreAssets.PILE_OF_BUCKS_PRODUCT_ID, "True", "15000", "BUCKS");
			Add (PgStoreAssets.HUGE_PILE_OF_BUCKS_PRODUCT_ID, "True", "40000", "BUCKS");
			Add (PgStoreAssets.BASIC_STACK_OF_IGC_PRODUCT_ID, "True", "10", "IGC");
			Add (PgStoreAssets.DOUBLE_STACK_OF_IGC_PRODUCT_ID, "True", "25", "IGC");
			Add (PgStoreAssets.STACK_OF_IGC_PRODUCT_ID, "True", "60", "IGC");
			Add (PgStoreAssets.PILE_OF_IGC_PRODUCT_ID, "True", "150", "IGC");
			Add (PgStoreAssets.HUGE_PILE_OF_IGC_PRODUCT_ID, "True", "400", "IGC");
			Add (PgStoreAssets.BASIC_NUKE_SET_PRODUCT_ID, "True", "1", "NUKE");
			Add (PgStoreAssets.DOUBLE_STACK_OF_NUKES_PRODUCT_ID, "True", "3", "NUKE");
			Add (PgStoreAssets.STACK_OF_NUKES_PRODUCT_ID, "True", "5", "NUKE");
			Add (PgStoreAssets.PILE_OF_NUKES_PRODUCT_ID, "True", "10", "NUKE");
			Add (PgStoreAssets.HUGE_PILE_OF_NUKES_PRODUCT_ID, "True", "25", "NUKE");
			Add (PgStoreAssets.BASIC_MEDALS_PRODUCT_ID, "True", "5", "MEDALS");
			Add (PgStoreAssets.CORPORAL_MEDALS_PRODUCT_ID, "True", "10", "MEDALS");
			Add (PgStoreAssets.LIUTENANT_MEDALS_SET_PRODUCT_ID, "True", "25", "MEDALS");
			Add (PgStoreAssets.WARHERO_MEDALS_PRODUCT_ID, "True", "50", "MEDALS");
			Add (PgStoreAssets.OPEN_ALL_MISSIONS_PRODUCT_ID, "False", "0", "OPEN_MISSIONS");
			Add (PgStoreAssets.WORLD_IS_YOURS_PRODUCT_ID, "False", "0", "WORLD_IS_YOURS");
			Add (PgStoreAssets.START_RANDOM_SPECIALWEAPON_PRODUCT_ID, "False", "0", "RANDOM_SPECIAL");
			Add (PgStoreAssets.BOOST_WEAPON_PRODUCT_ID, "False", "0", "BOOST");
			Add (PgStoreAssets.DOUBLE_MULTIPLIER_PRODUCT_ID, "False", "0", "DOUBLE_MULTIPLIER");
			Add (PgStoreAssets.DOUBLE_MONEY_PRODUCT_ID, "False", "0", "DOUBLE_MONEY");
		}

		private void Add (string googlePlayID, string consumable, string value, string type)
		{
			// Rows.Count is the index this row is about to get, so the n-th Add takes the n-th App
			// Store id. ProductIdentifiers must list at least 25 ids in this same order.
			string appleID = Configuration.ProductIdentifiers[Rows.Count];
			Rows.Add (new INAPPSRow (appleID, string.Empty, string.Empty, googlePlayID, "True", consumable, value, type));
		}

		public INAPPSRow GetRow (rowIds id)
		{
			// Position is the only link, so names may differ: DOUBLE_NUKE_SET is 11 and reads the
			// row built from DOUBLE_STACK_OF_NUKES_PRODUCT_ID. PILE_OF_IGC is 8, the row with
			// value "150" of type "IGC".
			return Rows[(int)id];
		}
	}
}
