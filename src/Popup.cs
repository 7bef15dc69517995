/// <summary>
/// A window that asks the player to confirm.
/// </summary>
public class Popup : WindowBehaviour
{
}
