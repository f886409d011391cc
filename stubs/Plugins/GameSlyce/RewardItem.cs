// Stand-in for the GameSlyce spin-wheel/reward asset (not the vendor's): a reward shown to the player.
using System;
using UnityEngine;

namespace GameSlyce
{
	[Serializable]
	public class RewardItem
	{
		public string rewardName;
		public Sprite rewardIcon;
		public int rewardQuantity;
	}
}
