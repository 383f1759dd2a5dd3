/*
 * Fills pay-table labels from configured reward lists and refreshes them on enable, on start, and
 * when the line count or max bet changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DalveRa;

public class InfoPage : BaseSlotBehaviour
{
	[Serializable]
	public class Info
	{
		public UILabel Label;
		public int Index;
		public int Coef;
		public bool dependLineCount;
		public List<int> reward;
	}

	[SerializeField]
	private Info[] infoList;

	public string GetInfoLabel(Info info)
	{
		int lines = GameState.CurrentGame.Lines;
		List<int> reward = info.reward;
		// Each reward is multiplied by Coef, and also by the line count when dependLineCount is
		// set; e.g. Coef 2 with 10 lines turns rewards 5 and 20 into 100 and 400.
		int coef = info.Coef * (info.dependLineCount ? lines : 1);
		string text = string.Empty;
		// Values are joined by newlines with none after the last, and an empty reward list gives
		// an empty string.
		for (int i = 0; i < reward.Count; i++)
		{
			text += reward[i] * coef;
			if (i != reward.Count - 1)
			{
				text += "\n";
			}
		}
		return text;
	}

	private void OnEnable()
	{
		Set();
	}

	private void Start()
	{
		Set();
	}

	public override void LinesMessage(int i)
	{
		Set();
	}

	public override void MaxBetMessage()
	{
		Set();
	}

	void Set()
	{
		foreach (var item in infoList)
		{
			item.Label.text = GetInfoLabel(item);
		}
	}
}
