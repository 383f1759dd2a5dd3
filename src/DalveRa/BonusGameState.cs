/*
 * Holds bonus-round values on top of free-game state; Reset first runs this class's Clear, then
 * the base class Clear, resetting both layers.
 */
using UnityEngine;
using DalveRa;


namespace DalveRa
{
	public class BonusGameState : FreeGameState
	{
		public bool UseGarageSuperKey;
		public int Coef;
		public int Item;
		public int Dice;
		public int Symbol;
		public bool StartDoorGame;
		public bool StartDoor2Game;

		public BonusGameState()
		{
		}

		public override void Clear()
		{
			Coef = 0;
			Item = 0;
			Dice = 0;
			StartDoorGame = false;
			StartDoor2Game = false;
		}

		public override void Reset()
		{
			Clear();
			base.Clear();
		}
	}
}
