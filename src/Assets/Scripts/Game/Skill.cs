/*
 * Six skill kinds, from Attack and Heal to Vampiric and Blindness.
 */
namespace Game
{
	public enum Skill
	{
		Attack,
		Heal,
		Boost,
		Invoke,
		Vampiric,
		Blindness
	}
}
