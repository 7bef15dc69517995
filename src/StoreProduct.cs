/// <summary>
/// A product as the store lists it.
/// </summary>
public class StoreProduct
{
}
