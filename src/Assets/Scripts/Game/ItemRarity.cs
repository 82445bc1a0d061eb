/*
 * Five item rarity tiers, in order from Basic to Legendary.
 */
namespace Game
{
	public enum ItemRarity
	{
		Basic,
		Common,
		Rare,
		Epic,
		Legendary
	}
}
