/*
 * Holds up to three reward slots for a treasure hunt, plus an update time. Each slot is an item
 * id, a count and a type code. SetItem1 to SetItem3 each fill one slot, and CheckRewardData looks
 * up a requested id and count against the slots.
 */
using System;

using System.ComponentModel;
using JsonFx.Json;


namespace DivinaMProtocol.Common
{
	/// <summary>
	/// 尋寶狀態
	/// </summary>
	[Serializable]
	public class TreasureRewardData
	{
		[JsonName("a")]
		[DefaultValue(0)]
		public int updateTime;

		[JsonName("b")]
		[DefaultValue(0)]
		public int rewardItem1;
		[JsonName("c")]
		[DefaultValue(0)]
		public int rewardItemNum1;

		[JsonName("d")]
		[DefaultValue(0)]
		public int rewardItem2;
		[JsonName("e")]
		[DefaultValue(0)]
		public int rewardItemNum2;

		[JsonName("f")]
		[DefaultValue(0)]
		public int rewardItem3;
		[JsonName("g")]
		[DefaultValue(0)]
		public int rewardItemNum3;

		[JsonName("h")]
		[DefaultValue(0)]
		public short rewardItemType1;
		[JsonName("i")]
		[DefaultValue(0)]
		public short rewardItemType2;
		[JsonName("j")]
		[DefaultValue(0)]
		public short rewardItemType3;


		public void SetItem1(int ItemID, int ItemNum, short ItemType)
		{
			rewardItem1 = ItemID;
			rewardItemNum1 = ItemNum;
			rewardItemType1 = ItemType;
		}

		public void SetItem2(int ItemID, int ItemNum, short ItemType)
		{
			rewardItem2 = ItemID;
			rewardItemNum2 = ItemNum;
			rewardItemType2 = ItemType;
		}

		public void SetItem3(int ItemID, int ItemNum, short ItemType)
		{
			rewardItem3 = ItemID;
			rewardItemNum3 = ItemNum;
			rewardItemType3 = ItemType;
		}

		public void CheckRewardData(int ItemID, int ItemNum, out int GiveItemID, out int GiveItemNum, out short GiveItemType)
		{
			// Slots are tried in order 1, 2, 3, and the first whose id and count both match wins.
			// The type is never compared, only returned. Example: if slot 2 holds 202, 1, type 3,
			// a call with 202, 1 gives back 202, 1, 3, while a call with 202, 2 matches nothing.
			if (ItemID == rewardItem1 && ItemNum == rewardItemNum1)
			{
				GiveItemID = rewardItem1;
				GiveItemNum = rewardItemNum1;
				GiveItemType = rewardItemType1;
				return;
			}
			else if (ItemID == rewardItem2 && ItemNum == rewardItemNum2)
			{
				GiveItemID = rewardItem2;
				GiveItemNum = rewardItemNum2;
				GiveItemType = rewardItemType2;
				return;
			}
			else if (ItemID == rewardItem3 && ItemNum == rewardItemNum3)
			{
				GiveItemID = rewardItem3;
				GiveItemNum = rewardItemNum3;
				GiveItemType = rewardItemType3;
				return;
			}


			// No slot matched, so all three outputs are zero.
			GiveItemID = 0;
			GiveItemNum = 0;
			GiveItemType = 0;
		}
	}
}
