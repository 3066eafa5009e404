/// <summary>
/// Gathering kinds an object can offer: NONE, Nothing or FISHING.
/// </summary>
public enum GatherType { NONE, Nothing, FISHING }
