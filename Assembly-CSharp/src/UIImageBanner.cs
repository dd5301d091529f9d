/*
 * Builds one child image per list item, each with a texture loader, and shows one image at a time
 * by index. Update turns to the next image after INTERVAL seconds while playing, and MoveTo wraps
 * the index and restarts that wait. CheckCreated reports ready only once the first image has
 * stopped loading, and Clean destroys the images so a new Show starts fresh.
 */
using System.Collections;
using System.Collections.Generic;
using DivinaMProtocol.Common;
using UnityEngine;

/// <summary>
/// A banner of images, shown from a list of URLs or of banner infos: one image at a time, turning to
/// the next every few seconds while playing. The Show callback waits for the first image.
/// </summary>
public class UIImageBanner : UIView
{
	private const float INTERVAL = 5f;
	private const float SLIDE_TIME = 0.3f;

	private List<UIImageBannerRenderer> images = new List<UIImageBannerRenderer>();
	private int index;
	private bool playing = true;
	private float playTime;
	private float moveTime;

	public bool IsMoving
	{
		get { return moveTime > 0f; }
	}

	protected override void OnShow(object info)
	{
		// Clean comes first, so a repeated Show replaces the images instead of adding to them.
		Clean();
		IList list = info as IList;
		// Info that is not an IList leaves the banner empty.
		if (list == null)
			return;
		foreach (object item in list)
		{
			BannerInfo banner = item as BannerInfo;
			GameObject go = new GameObject("Image" + images.Count);
			go.layer = gameObject.layer;
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			UIImageBannerRenderer image = go.AddComponent<UIImageBannerRenderer>();
			image.bannerInfo = banner;
			// Uses the ImageURL of a BannerInfo item; any other item is passed as a string, or as
			// null if it is not one.
			go.AddComponent<UITextureLoader>().Load(banner != null ? banner.ImageURL : item as string);
			images.Add(image);
		}
		MoveToFirst();
	}

	public override bool CheckCreated()
	{
		// An empty banner counts as ready.
		return base.CheckCreated() && (images.Count == 0 || !images[0].GetComponent<UITextureLoader>().IsRunning);
	}

	private void Update()
	{
		if (moveTime > 0f)
			moveTime -= Time.deltaTime;
		// With fewer than two images the banner never turns.
		if (!playing || images.Count < 2)
			return;
		playTime += Time.deltaTime;
		if (playTime >= INTERVAL)
			Next();
	}

	public void Next()
	{
		MoveTo(index + 1);
	}

	public void Last()
	{
		MoveTo(index - 1);
	}

	public void MoveToFirst()
	{
		MoveTo(0);
	}

	private void MoveTo(int target)
	{
		if (images.Count == 0)
			return;
		// The index wraps both ways: with 3 images, a target of 3 gives 0 and a target of -1 gives
		// (-1+3)%3=2.
		index = (target + images.Count) % images.Count;
		for (int i = 0; i < images.Count; i++)
			images[i].gameObject.SetActive(i == index);
		// A manual move also restarts the INTERVAL wait, and IsMoving stays true for SLIDE_TIME
		// seconds.
		playTime = 0f;
		moveTime = SLIDE_TIME;
	}

	public void PauseBanner()
	{
		playing = false;
	}

	public void PlayBanner()
	{
		playing = true;
		playTime = 0f;
	}

	public int getImageIdx()
	{
		return index;
	}

	public UIImageBannerRenderer getImageObj(int idx)
	{
		return idx >= 0 && idx < images.Count ? images[idx] : null;
	}

	public void Clean()
	{
		foreach (UIImageBannerRenderer image in images)
			NGUITools.Destroy(image.gameObject);
		images.Clear();
		// Resets the index but not the playing flag or the timers.
		index = 0;
	}
}
