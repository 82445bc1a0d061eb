/*
 * Names the four item kinds: weapon, relic, potion and hat.
 */
namespace Game
{
	public enum ItemType
	{
		Weapon,
		Relic,
		Potion,
		Hat
	}
}
