// Stand-in for the BlackBerry in-app payment plugin (BlackBerryIAP). No store: GetPrice asks nobody and no price
// ever arrives.
using System;

public static class BlackBerryIAP
{
	public class PriceEventArgs : EventArgs
	{
		public string DigitalGoodSKU { get; }
		public string Price { get; }
	}

	public static void GetPrice(string sku)
	{
	}
}
