/*
 * Pairs a guild pet's server data with a card record; the pet data can be replaced later, while
 * the card stays fixed after construction.
 */
using UnityEngine;
using DivinaMProtocol.Common;

public class GuildPetItem
{
	protected GuildPetData guildPetData;
	protected BaseCard baseCardData;
	
	public GuildPetItem(GuildPetData tmpGuildPetData, BaseCard tmpBaseCardData)
	{
		guildPetData = tmpGuildPetData;
		baseCardData = tmpBaseCardData;
	}
	
	public GuildPetData GuildPetData
	{
		get{return guildPetData;}
		set{guildPetData = value;}
	}
	
	public BaseCard BaseCardData{get{return baseCardData;}}
}
