/// <summary>
/// Flag choices, numbered from 0 in declaration order starting with UK.
/// </summary>
public enum FlagType
{
    UK,
    France,
    StAndrews,
    Netherlands,
    Sweden,
    Spain,
    USA,
    Pirate,
    Undead,
    Asia
}
