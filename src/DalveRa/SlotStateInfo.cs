/*
 * Serializable snapshot of a slot's bet index, line count and symbols; the symbols list starts
 * empty rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DalveRa;

namespace DalveRa
{
	[Serializable]
	public class SlotStateInfo
	{
		[SerializeField]
		public int betIndex;

		[SerializeField]
		public int lines;

		[SerializeField]
		public System.Collections.Generic.List<int> symbols = new List<int>();
	}
}
