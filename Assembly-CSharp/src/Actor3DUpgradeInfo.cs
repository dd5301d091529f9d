using UnityEngine;

/// <summary>The look of a 3D model: its grade texture, shader, tint and light probes.</summary>
public class Actor3DUpgradeInfo : MonoBehaviour
{
    public static bool isLegacy = false;

    public int Grade { get; set; }

    public void UseLightProbes(bool bUse)
    {
    }

    public void ReplaceShader(Shader shader)
    {
    }

    public void ReplaceColor(Color color)
    {
    }
}
