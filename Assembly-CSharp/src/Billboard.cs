using UnityEngine;

/// <summary>
/// Keeps its object turned the way its camera looks.
/// </summary>
public class Billboard : MonoBehaviour
{
	[System.NonSerialized]
	public Camera m_Camera;

	private void LateUpdate()
	{
		if (m_Camera != null)
			transform.rotation = m_Camera.transform.rotation;
	}
}
