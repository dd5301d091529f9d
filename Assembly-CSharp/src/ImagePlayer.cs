/*
 * Queues textures with their display sizes, then on Play shows each for one second on the texture,
 * in order. After the last one the queue empties, the texture is cleared and FinishEvent fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the images it was given one after another on its texture, then raises FinishEvent.
/// </summary>
public class ImagePlayer : MonoBehaviour
{
	private const float IMAGE_TIME = 1f;

	public UITexture texture;

	private List<Texture2D> images = new List<Texture2D>();
	private List<Vector2> sizes = new List<Vector2>();

	public event Action FinishEvent;

	public void AddImage(Texture2D image, int width, int height)
	{
		images.Add(image);
		sizes.Add(new Vector2(width, height));
	}

	public void Play()
	{
		StartCoroutine(PlayImages());
	}

	private IEnumerator PlayImages()
	{
		// images.Count is read on every pass, so images added during playback are shown too.
		for (int i = 0; i < images.Count; i++)
		{
			texture.mainTexture = images[i];
			texture.width = (int)sizes[i].x;
			texture.height = (int)sizes[i].y;
			yield return new WaitForSeconds(IMAGE_TIME);
		}
		// Emptying the queue lets the player be filled and played again.
		images.Clear();
		sizes.Clear();
		texture.mainTexture = null;
		if (FinishEvent != null)
			FinishEvent();
	}
}
