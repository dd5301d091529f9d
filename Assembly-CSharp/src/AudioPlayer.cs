using UnityEngine;

/// <summary>
/// The sound of an effect object; autoPlay tells whether it plays by itself when the object appears.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
	public bool autoPlay = true;
}
