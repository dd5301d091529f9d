/*
 * Tints every child widget, inactive ones included, by multiplying its colour channels by a given
 * colour, and records the prior colours so ResetColor can write them back and forget them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tints every widget under its object; ResetColor gives them back their own colours.
/// </summary>
public class ColorController : MonoBehaviour
{
	private Dictionary<UIWidget, Color> originalColors;

	public void ChangeColor(Color color)
	{
		// Restoring first makes a second tint apply to the original colours, not to already tinted
		// ones.
		ResetColor();
		originalColors = new Dictionary<UIWidget, Color>();
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			Color c = widget.color;
			originalColors[widget] = c;
			widget.color = new Color(c.r * color.r, c.g * color.g, c.b * color.b, c.a * color.a);
		}
	}

	public void ResetColor()
	{
		if (originalColors == null)
			return;
		foreach (KeyValuePair<UIWidget, Color> pair in originalColors)
			if (pair.Key != null)
				pair.Key.color = pair.Value;
		originalColors = null;
	}
}
