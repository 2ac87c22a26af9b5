/*
 * Calendar view that swaps the trophy image whenever the current date changes. It shows the
 * month's on sprite if CheckList marks the month as checked, and its off sprite otherwise.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class OneLine_CalendarRootView : CalendarRootView
{
	public Image Trophy;
	public Sprite[] TrophySpritesOn;
	public Sprite[] TrophySpritesOff;

	protected override void Register()
	{
		base.Register();
		p_CurrentDate.Subscribe((data) =>
		{
			if (CheckList.IsMonthChecked(data))
			{
				// The month minus one is used as the index, so both arrays need an entry for every
				// month that can be shown.
				Trophy.sprite = TrophySpritesOn[data.Month - 1];
			}
			else
			{
				Trophy.sprite = TrophySpritesOff[data.Month - 1];
			}
		});
	}
}
