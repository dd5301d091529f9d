/// <summary>
/// Drama display position: none, left, right or center.
/// </summary>
public enum DramaShowType
{
    None = 0,
    Left = 1,
    Right = 2,
    Center = 3
}
