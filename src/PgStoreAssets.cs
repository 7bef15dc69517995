using System;
using UnityEngine;

public class PgStoreAssets : MonoBehaviour
{	
	// CURRENCIES
	public const string BUCKS_CURRENCY_ITEM_ID = "currency_bucks";                       // Space Bucks
	/// <summary>
	/// Currency IDs name in-game balances, not store products, so they lack the domain-style prefix
	/// the product IDs share.
	/// </summary>
	public const string IGC_CURRENCY_ITEM_ID = "currency_IGC";                           // IGC
	
	// PRODUCTS
	public const string BASIC_MEDALS_PRODUCT_ID = "com.rennovelgames.basic_medals";     // Medal bonus
	/// <summary>
	/// The constants are string IDs referenced by name. Their trailing labels are display names,
	/// and the ID value is what identifies a product.
	/// </summary>
	public const string BASIC_NUKE_SET_PRODUCT_ID = "com.rennovelgames.basic_nukeset";  // Nuke
	/// <summary>
	/// Bucks, IGC and nukes each come in several sizes (basic or plain stack, pile, double stack,
	/// huge pile), and every size has its own ID.
	/// </summary>
	public const string BASIC_STACK_OF_BUCKS_PRODUCT_ID = "com.rennovelgames.bucks";    // Space Bucks
	public const string CORPORAL_MEDALS_PRODUCT_ID = "com.rennovelgames.corporal_medals";// Medals
	public const string DOUBLE_STACK_OF_BUCKS_PRODUCT_ID = "com.rennovelgames.double_bucks";                   // Space Bucks2
	public const string DOUBLE_STACK_OF_IGC_PRODUCT_ID = "com.rennovelgames.double_igc";                       // Intergalactic Credits2
	public const string DOUBLE_MONEY_PRODUCT_ID = "com.rennovelgames.money2";                                  // BIg Pile of Money 2
	/// <summary>
	/// The labels cross over: DOUBLE_MONEY is labelled Big Pile of Money 2, while DOUBLE_MULTIPLIER
	/// is labelled Double Money, so match on the ID value.
	/// </summary>
	public const string DOUBLE_MULTIPLIER_PRODUCT_ID = "com.rennovelgames.multiplier";                         // Double Money
	public const string DOUBLE_STACK_OF_NUKES_PRODUCT_ID = "com.rennovelgames.doublenukes";                    // Nuke2
	public const string HUGE_PILE_OF_BUCKS_PRODUCT_ID = "com.rennovelgames.huge_pile_of_bucks";                // Space Bucks3
	public const string HUGE_PILE_OF_IGC_PRODUCT_ID = "com.rennovelgames.huge_pile_of_igc";                    // Intergalactic Credits3
	public const string HUGE_PILE_OF_NUKES_PRODUCT_ID = "com.rennovelgames.huge_pile_of_nukes";                // Nuke3
	public const string BASIC_STACK_OF_IGC_PRODUCT_ID = "com.rennovelgames.igc";                               // Intergalactic Credits
	public const string LIUTENANT_MEDALS_SET_PRODUCT_ID = "om.rennovelgames.liutenant_medals_set";             // Medal bonus2
	public const string OPEN_ALL_MISSIONS_PRODUCT_ID = "com.rennovelgames.open_missions";                      // Open Missions
	public const string PILE_OF_BUCKS_PRODUCT_ID = "com.rennovelgames.pile_of_bucks";                          // Space Bucks2.1
	public const string PILE_OF_IGC_PRODUCT_ID = "com.rennovelgames.pile_of_igc";                              // Intergalactic Credits2.1
	public const string PILE_OF_NUKES_PRODUCT_ID = "com.rennovelgames.pile_of_nukes";                          // Nuke2.1
	/// <summary>
	/// Medal products come in four sets: basic, corporal, liutenant and warhero, with IDs listed
	/// above and below.
	/// </summary>
	public const string START_RANDOM_SPECIALWEAPON_PRODUCT_ID = "com.rennovelgames.start_random_specials";    // Random weapons
	public const string STACK_OF_BUCKS_PRODUCT_ID = "com.rennovelgames.stack_of_bucks";                        // Space Bucks2.2
	public const string STACK_OF_IGC_PRODUCT_ID = "com.rennovelgames.stack_of_igc";                            // Intergalactic Credits2.2
	public const string STACK_OF_NUKES_PRODUCT_ID = "com.rennovelgames.stack_of_nukes";                        // Nuke2.2
	public const string WARHERO_MEDALS_PRODUCT_ID = "com.rennovelgames.warhero_medals_set";                    // Medal bonus3

	// BOOSTS
	public const string BOOST_WEAPON_PRODUCT_ID = "com.rennovelgames.start_with_boost";                        // Boost weapon

	// UNLOCKABLES
	public const string WORLD_IS_YOURS_PRODUCT_ID = "com.rennovelgames.unlock";                                // The world is mine
}
