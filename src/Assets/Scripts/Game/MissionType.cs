/*
 * Identifies each mission, grouped under island one to four headings. Members take implicit
 * integer values from zero in declaration order, so inserting one shifts every later value.
 */
using System;

namespace Game
{
    [Serializable]
    public enum MissionType
    {
        //island 1
        TuerCrabe,
        TuerPirate,
        QshopLvl,
        QusePotions,
        Qesquive,
        Qcrit,
        
        //island 2
        Qcracken,
	    Qblind,
	    QtripleAttq,
		Qparrot,
		
		//island 3
		QesquiveT,
		Qshop,
		Qavent5,
		Qavent20,
		Qavent100,
		//island 4
		Qdmg100,
		Qdmg2500,
		Qdmg20000,
		Qattq100,
		Qshield100,
		Qattq,
		Qlife200,
		Qboost150,
		QkingC,
		Qgold800,
		Qshield20,
		QparrotRefuse,
		Qmiss
    }
}
