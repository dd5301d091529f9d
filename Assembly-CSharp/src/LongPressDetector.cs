using UnityEngine;

/// <summary>
/// Sends OnLongPress to its object when a press lasts a second.
/// </summary>
public class LongPressDetector : MonoBehaviour
{
	private const float PRESS_TIME = 1f;

	private float pressTime = -1f;

	private void OnPress(bool isPressed)
	{
		pressTime = isPressed ? 0f : -1f;
	}

	// A press ends with its object.
	private void OnDisable()
	{
		pressTime = -1f;
	}

	private void Update()
	{
		if (pressTime < 0f)
			return;
		pressTime += Time.deltaTime;
		if (pressTime >= PRESS_TIME)
		{
			pressTime = -1f;
			SendMessage("OnLongPress", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
