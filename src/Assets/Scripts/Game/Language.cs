/*
 * Two language codes, EN and FR, as enum values.
 */
namespace Game
{
	public enum Language
	{
		EN,
		FR,
	}
}
