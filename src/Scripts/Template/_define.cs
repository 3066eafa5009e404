/// <summary>
/// Declares a class named _define that has no fields or methods.
/// </summary>
public class _define
{
}
