/// <summary>
/// Intensity grades: pass is zero, and S to E are powers of two.
/// </summary>
public enum INTENSITY_FLAG
{
    ePass = 0,
    eS = 1,
    eA = 2,
    eB = 4,
    eC = 8,
    eD = 16,
    eE = 32,
}
