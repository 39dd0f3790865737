/*
 * Fills and toggles one row of the present and report list, and finds each part by child name
 * under the row object it is given.
 */
using UnityEngine;

/// <summary>
/// プレゼント・レポート一覧の1行の表示
/// </summary>
public class ReportProgress : MonoBehaviour
{
	const int TEXT_ID = 60005000;	//報酬理由テキストの先頭
	const string ICON = "Icon";
	const string TITLE_LABEL = "LabelTitle";
	const string INFO_LABEL = "LabelInfo";
	const string DATE_LABEL = "LabelDate";
	const string NEW_ICON = "NewIcon";
	const string RECEIVED = "Received";	//受け取り済みの覆い

	UiLabelTextId Label(GameObject obj, string name)
	{
		return obj.transform.FindChild(name).GetComponent<UiLabelTextId>();
	}

	public void SetValue(GameObject obj, u_Prize prize)
	{
		KotodamaIconKind.IconSet(obj.transform.FindChild(ICON).gameObject, KotodamaIconKind.IconName(prize.kind, prize.prm1, prize.prm2));

		UiLabelTextId title = Label(obj, TITLE_LABEL);
		// Title priority is textId, then a cause-based id, then titleText. For example, textId 0
		// with prizeCauseId 3 gives text 60005003, while a cause of 0 or 999 falls back to
		// titleText.
		if (prize.textId != 0) title.SetTextId(prize.textId);
		else if (prize.prizeCauseId != 0 && prize.prizeCauseId != 999) title.SetTextId(TEXT_ID + prize.prizeCauseId);
		else title.SetLabelText(prize.titleText);

		Label(obj, INFO_LABEL).SetLabelText(GetComponent<ReportInfomationItem>().SetText(prize));
		UiLabelTextId date = Label(obj, DATE_LABEL);
		date.SetLabel();
		date.LabelDateTime(prize.regTime);
	}

	/// <summary>受け取り済みの行か</summary>
	public bool CheckRead(GameObject obj)
	{
		// A row counts as received when its Received cover is shown.
		return obj.transform.FindChild(RECEIVED).gameObject.activeSelf;
	}

	public void HiddenNewIcon(GameObject obj)
	{
		obj.transform.FindChild(NEW_ICON).gameObject.SetActive(false);
	}

	/// <summary>受け取れる行(true)か受け取り済みの行(false)か</summary>
	public void ChangeActive(GameObject obj, bool active)
	{
		// active true hides the cover, so the row can be received; false shows the cover.
		obj.transform.FindChild(RECEIVED).gameObject.SetActive(!active);
	}

	/// <summary>受け取った行の表示</summary>
	public void ReceivedTextLabel(GameObject obj, u_Prize prize)
	{
		// The cover follows the prize state, while the New icon is hidden in both cases.
		ChangeActive(obj, prize.state != (int)u_Prize.State.Received);
		HiddenNewIcon(obj);
	}
}
