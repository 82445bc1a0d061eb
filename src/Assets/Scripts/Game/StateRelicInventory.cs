/*
 * Four relic inventory states, from NotInit through Empty, Default and Select.
 */
namespace Game
{
	public enum StateRelicInventory
	{
		NotInit,
		Empty,
		Default,
		Select
	}
}
