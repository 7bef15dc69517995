// Stand-in for Unity Ads (UnityEngine.Advertisements.Advertisement). No ad inventory: availableCount stays 0
// unless a test stocks it; Show uses up one available ad and counts it in shownCount.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static int availableCount;
		public static int shownCount;

		public static void Show()
		{
			if (availableCount <= 0) return;
			availableCount--;
			shownCount++;
		}
	}
}
