/// <summary>
/// The side whose missions, shop list and parts are shown.
/// </summary>
public enum MissionFaction
{
	HUMANS
}
