using System.Collections;
using UnityEngine;
using DnmAI;

/// <summary>Plays the boss's cut-in film (CUT_IN_SEC), then lets the battle go on.</summary>
public class BossCutInController : Singleton<BossCutInController>
{
    public const float CUT_IN_SEC = 1.5f;

    public void StartCutIn()
    {
        StartCoroutine(PlayCutIn());
    }

    private IEnumerator PlayCutIn()
    {
        yield return new WaitForSeconds(CUT_IN_SEC);
        DnmAIModule.Instance.OnPlayCutInEnd();
        DnmAIModule.Instance.OnBossInEnd();
    }
}
