/*
 * Five categories: Common, Rare, Boss, Shop and Reward.
 */
using System;

namespace Game
{
	[Serializable]
	public enum Rarity
	{
		Common,
		Rare,
		Boss,
		Shop,
		Reward
	}
}
