/*
 * Keys for statistics, in groups separated by blank lines. Values follow declaration order, so
 * inserting a member renumbers all later ones.
 */
namespace Game
{
	public enum StatID
	{
		crabe,
		pirate,
		grosPirate,
		sendMan,
		chauveSouris,
		araigne,
		mage,
		tiki,
		squelette,
		sirene,
		roiCrabe,
		craken,
		
		totem,
		esquive,
		aveugle,
		criticSubi,
		miss,
		
		damageSubi,
		
		attaqueNormal,
		attaqueZone,
		attaqueBuff,
		
		orLorsMort,
		orCollecte,
		potion,
		
		shieldBreak,
		shieldUse,
		potionUse,
		crit,
		MissAttq
	}
}
