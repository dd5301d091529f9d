using UnityEngine;

/// <summary>The look of a 3D model (grade texture, shader, tint, light probes) as plain state.</summary>
public class Actor3DUpgradeInfo : MonoBehaviour
{
    public static bool isLegacy = false;

    public int Grade { get; set; }
    public string ModelName { get; private set; }
    public Shader m_Shader { get; private set; }
    public Color m_Color { get; private set; }
    public bool m_bLightProbes { get; private set; }

    void SetModelName(string sModel)
    {
        ModelName = sModel;
    }

    public void UseLightProbes(bool bUse)
    {
        m_bLightProbes = bUse;
    }

    public void ReplaceShader(Shader shader)
    {
        m_Shader = shader;
    }

    public void ReplaceColor(Color color)
    {
        m_Color = color;
    }
}
