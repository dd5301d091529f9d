using UnityEngine;

/// <summary>Plays a portrait model's animations; there is no animation to play here.</summary>
public class Actor3DAnimationController : MonoBehaviour
{
}
