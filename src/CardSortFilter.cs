/*
 * A window whose on/off switches edit a loaded CardSortFilterSetting directly.
 * ChangeCardSortFilterSetting loads the named setting and gives each switch its handler and its
 * starting state. Changes stay in memory until SaveCardSortFilterSetting writes them out.
 */
using UnityEngine;

/// <summary>
/// カードの並べ替え・絞り込みウインドウ。設定 (CardSortFilterSetting) は画面ごとの名前で読み書きする。
/// スイッチを切り替えるとその場で設定に反映する
/// </summary>
public class CardSortFilter : WindowController
{
	public UIButtonOnOff sortScoreCostOnOff;	// On:スコア/コスト順 Off:力順
	public UIButtonOnOff sortDescOnOff;			// On:降順 Off:昇順
	public UIButtonOnOff filterRedOnOff;		// On:その属性を表示（どれもOffなら全属性）
	public UIButtonOnOff filterGreenOnOff;
	public UIButtonOnOff filterBlueOnOff;

	public CardSortFilterSetting csfSetting { get; private set; }

	/// <summary>
	/// 名前の設定を読み込み、スイッチを設定に合わせる
	/// </summary>
	public void ChangeCardSortFilterSetting(string setting_name)
	{
		csfSetting = CardSortFilterSetting.Load(setting_name);
		// The handlers read the csfSetting field when they run, so they act on whichever setting
		// was loaded last.
		sortScoreCostOnOff.SetAction(p => csfSetting.sortMode = (int)(p ? CardSortFilterSetting.SortMode.ScoreCost : CardSortFilterSetting.SortMode.Power),
			csfSetting.GetSort() == CardSortFilterSetting.SortMode.ScoreCost);
		sortDescOnOff.SetAction(p => csfSetting.sortOrder = (int)(p ? CardSortFilterSetting.SortOrder.Desc : CardSortFilterSetting.SortOrder.Asc),
			csfSetting.sortOrder == (int)CardSortFilterSetting.SortOrder.Desc);
		FilterSwitch(filterRedOnOff, CardSortFilterSetting.FilterMode.AttrRed);
		FilterSwitch(filterGreenOnOff, CardSortFilterSetting.FilterMode.AttrGreen);
		FilterSwitch(filterBlueOnOff, CardSortFilterSetting.FilterMode.AttrBlue);
	}

	void FilterSwitch(UIButtonOnOff onoff, CardSortFilterSetting.FilterMode mode)
	{
		onoff.SetAction(p => {
			// Removing first keeps the mode from being listed twice when the switch is turned on
			// again.
			csfSetting.filterList.Remove((int)mode);
			if (p) csfSetting.filterList.Add((int)mode);
		}, csfSetting.filterList.Contains((int)mode));
	}

	public void SaveCardSortFilterSetting() { csfSetting.Save(); }

	public void ChangeExtraFilter(CardSortFilterSetting.ExtraFilterMode mode) { csfSetting.ChangeExtraFilter(mode); }
}
