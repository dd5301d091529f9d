using UnityEngine;

/// <summary>The look of a 3D model (grade texture, shader, tint, light probes) as plain state.</summary>
public class Actor3DUpgradeInfo : MonoBehaviour
{
    public static bool isLegacy = false;

    public string m_sModelName = null;
    public Shader m_Shader = null;
    public Color m_Color = Color.white;
    public bool m_bLightProbes = true;

    public int Grade { get; set; }

    void SetModelName(string sModel)
    {
        m_sModelName = sModel;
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
