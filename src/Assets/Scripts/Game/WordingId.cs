/*
 * Keys for displayed text: menu labels, dialogue lines, quest and description entries, tutorial
 * steps, intro and outro lines, boss names and options. Each key's integer value is its
 * declaration position, so adding a key anywhere but the end renumbers every key after it.
 */
namespace Game
{
	public enum WordingId
	{
		Skip,
		Chose,
		RelicFindedTitle,
		RelicReplaySubTitle,
		RelicReplayText,
		RelicReplayAds,
		Look,
		TutorialTurnEnemy,
		TutorialDragnDrop,
		TutorialActionPoint,
		TutorialActionPointTurn,
		EventIslandHealDialogue1,
		EventIslandHealDialogue2,
		EventIslandHealDialogue3,
		EventIslandParrotDialogue1,
		EventIslandParrotDialogue2,
		EventIslandParrotDialogue3,
		EventIslandParrotDialogue4,
		Dodge,
		Music,
		Credits,
		Programing,
		Art,
		Composer,
		Sounds,
		Programeur1,
		Programeur2,
		Musicredit,
		Artist,
		Game,
		FxMusic,
		
		/// <summary>
		/// Sits after the credit keys rather than beside the other parrot dialogue keys.
		/// </summary>
		EventIslandParrotDialogue5,
		
		EventIslandMaraisParrotDialogue,
		EventIslandJungleParrotDialogue,
		EventIslandParrotDialogue,
		
		OR300,
		OR500,
		OR150,
		Vie50,
		Vie150,
		Crit10,
		Crit15,
		Esquive10,
		Esquive15,
		
		CacheOeil,
        //quests
        QuetePirate,
        /// <summary>
        /// Quest keys share most names with MissionType but not integer values. For example,
        /// MissionType.QshopLvl is 2, while here it comes after dozens of earlier keys. Any mapping
        /// between the two must therefore go by name. MissionType's TuerCrabe and TuerPirate appear
        /// here as QueteCrabe and QuetePirate.
        /// </summary>
        QshopLvl,
        QusePotions,
        Qesquive,
        Qcrit,
        Qcracken,
        Qblind,
        QtripleAttq,
        Qparrot,
        QesquiveT,
        Qshop,
        Qavent5,
        Qavent20,
        Qavent100,
        Qdmg100,
        Qdmg2500,
        Qattq100,
        Qshield100,
        Qattq,
        Qlife200,
        Qboost150,
        QkingC,
        Qgold800,
        Qshield20,
        QparrotRefuse,
        Qmiss,
        QueteCrabe,

        LevelText,
		LuckText,

		EscapeLvl,
		CriticLvl,

		TutoText,

		AbordText,

		BackMenuText,

		CloseText,

		GameOverTitle,
		GameOverText1,
		GameOverText2,
		RetryText,

		/// <summary>
		/// Tuto1 to Tuto4 are consecutive, so Tuto1 plus 3 as an integer gives Tuto4.
		/// </summary>
		Tuto1,
		Tuto2,
		Tuto3,
		Tuto4,
		
		QuestComplete,
		
		BuyText,
		GoToShop,
		NiveauSuivant,
		LuckPlus,
		Niveau,
		Termine,
		GemPlus,
		ErrorText,
		
		Rpotion,
		Rparrot,
		RmiddleBag,
		RgrayHat,
		RCrane,
		RBouledeCristal,
		REnclume,
		RMoustache,
		RCleduShop,
		RBurger,
		RConserve1,
		RConserve3,
		RPoissonPourri,
		DPotion,
		DCrab,
		DChapeauGris,
		DCrane,
		DCristal,
		DEnclume,
		
		DWilson,
		DPirate,
		DMarlene,
		
		Dnovice,
		Daventurier,
		DMaitre,
		
		DBurger,
		D2500,
		D20000,
		
		DShield100,
		DBoost150, 
		DKingC, 
		Dor800, 
		Dshield20,
		DparrotRefuse,
		Dmiss15,

		// Intro / Outro
		Intro1,
		Intro2,
		Intro3,
		Intro4,
		Intro5,
		Intro6,
        
		/// <summary>
		/// Intro1 to Intro6 and Outro1 to Outro6 each run consecutively, so Outro1 plus 5 as an
		/// integer gives Outro6.
		/// </summary>
		Outro1,
		Outro2,
		Outro3,
		Outro4,
		Outro5,
		Outro6,
		
		/// <summary>
		/// Boss
		/// </summary>
		Kingcrab,
		Kraken,
		Ghost,
		/// <summary>
		/// Text Option
		/// </summary>
		opt1,
		opt2,
		opt3,
		opt4,
		opt5,
		opt6
	}
}
