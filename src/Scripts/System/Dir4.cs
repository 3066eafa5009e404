/// <summary>
/// Four directions as named values: Bottm, Top, Left, Right.
/// </summary>
public enum Dir4 { Bottm, Top, Left, Right }
