/// <summary>
/// Languages the game knows, plus a final MULTI value.
/// </summary>
public enum Languages { Ru, En, Cn, Ge, Fr, It, Jp, Ko, Sp, MULTI }
