/// <summary>
/// Holds no state or behaviour.
/// </summary>
internal class ConvertDictionary
{
}
