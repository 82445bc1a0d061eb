/*
 * Five UI Text references, serializable so Unity can assign them in the inspector.
 */
using System;
using UnityEngine.UI;

namespace Player
{
	[Serializable]
	public struct RelicInterface
	{
		public Text Title, Description, Attack, Life, Special;
	}
}
