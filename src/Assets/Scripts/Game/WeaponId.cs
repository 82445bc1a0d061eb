namespace Game
{
	public enum WeaponId
	{
		/// <summary>
		/// Values run on through the comment groups: masterSword is 15, woodsword1 18.
		/// </summary>
		WoodSword,
		Sword,
		BluntSword,
		VampiricSword,
		Chopper,
		CrabScepter,
		
		//Basic new weapons
		woodsword2,
		normalSword1,
		normalSword2,
		hachoir,
		bloodSword,
		
		//Epic new weapons
		crabScepter1,
		crabScepter2,
		pelle,
		fleuret,
		
		
		//Legendary new weapons
		masterSword,
		executor,
		demonEdge,
		woodsword1
	}
}
