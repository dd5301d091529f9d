/// <summary>
/// Eight comic types numbered one to eight.
/// </summary>
public enum ComicType
{
    Type1 = 1, //競技場解鎖
    Type2 = 2,
    Type3 = 3,
    Type4 = 4,
    Type5 = 5,
    Type6 = 6,
    Type7 = 7,
    Type8 = 8
}
