using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby's town plate: Show takes a party and stands its members' models on the plate (on
/// this view when no plate was found); the show ends once every model has loaded.
/// </summary>
public class ActorPlateController : UIView
{
	private readonly List<Actor3DLoader> actors = new List<Actor3DLoader>();

	public GameObject Plate { get; set; }

	protected override void OnShow(object info)
	{
		OnHide();
		PartyItem party = info as PartyItem;
		if (party == null)
			return;
		foreach (CardItem card in party.ListCardItem())
		{
			GameObject go = new GameObject("Actor" + actors.Count);
			go.transform.parent = (Plate != null ? Plate : gameObject).transform;
			Actor3DLoader loader = go.AddComponent<Actor3DLoader>();
			actors.Add(loader);
			loader.Load(card, true);
		}
	}

	public override bool CheckCreated()
	{
		return base.CheckCreated() && actors.TrueForAll(actor => actor.IsDone);
	}

	protected override void OnHide()
	{
		foreach (Actor3DLoader actor in actors)
			NGUITools.Destroy(actor.gameObject);
		actors.Clear();
	}
}
