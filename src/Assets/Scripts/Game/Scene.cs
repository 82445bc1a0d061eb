/*
 * Names five scenes: Map, Fight, Shop, Treasure and Leon.
 */
using System;

namespace Game
{
	[Serializable]
	public enum Scene
	{
		Map,
		Fight,
		Shop,
		Treasure,
		Leon
	}
}
