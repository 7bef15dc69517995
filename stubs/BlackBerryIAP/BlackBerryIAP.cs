// Stand-in for the BlackBerry in-app payment plugin (BlackBerryIAP). No store: GetPrice keeps the SKUs asked for
// and no price ever arrives.
using System;
using System.Collections.Generic;

public static class BlackBerryIAP
{
	public static readonly List<string> PricesAskedFor = new List<string>();

	public class PriceEventArgs : EventArgs
	{
		public string DigitalGoodSKU { get; set; }
		public string Price { get; set; }
	}

	public static void GetPrice(string sku)
	{
		PricesAskedFor.Add(sku);
	}
}
