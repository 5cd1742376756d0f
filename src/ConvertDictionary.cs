/// <summary>
/// Holds no state or behaviour beyond its constructor.
/// </summary>
internal class ConvertDictionary
{
	public ConvertDictionary()
	{
	}
}
