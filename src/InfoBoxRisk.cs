/*
 * On each next-step risk message, shows the current total win in two labels, one through a
 * localized reward template, and twice that amount as the next possible win.
 */
using UnityEngine;
using DalveRa;

public class InfoBoxRisk : BaseSlotBehaviour
{
	[SerializeField]
	private UILabel current1;
	[SerializeField]
	private UILabel current2;
	[SerializeField]
	private UILabel next;

	double win
	{
		get { return GameState.CurrentGame.TotalWinScore; }
	}

	public override void DoubleNextStepMessage()
	{
		string winText = StringUtil.FormatMoney(win, false);
		current1.text = winText;
		current2.text = string.Format(Localization.Get("slotmenu_info_box_reward"), winText);
		next.text = StringUtil.FormatMoney(win * 2, false);
	}
}
