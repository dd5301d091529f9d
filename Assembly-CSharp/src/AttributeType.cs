/// <summary>
/// Six elemental attributes, each a distinct power of two from 1 to 32.
/// </summary>
public enum AttributeType
{
    FIRE = 1,
    WATER = 2,
    WIND = 4,
    EARTH = 8,
    LIGHT = 16,
    DARK = 32,
}
