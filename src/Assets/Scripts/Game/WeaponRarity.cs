/*
 * The same five tiers as ItemRarity, Basic through Legendary, in order.
 */
namespace Game
{
	public enum WeaponRarity
	{
		Basic,
		Common,
		Rare,
		Epic,
		Legendary
	}
}
