/*
 * Fills the detail popup's title, body and date labels from one u_Prize. A text id chosen from
 * prizeCauseId or textId, or literal text, supplies the title and body. For cause-based prizes,
 * the body placeholders are filled through GetKindTextID, SetText1 and SetText2. These switch on
 * kind and resolve prm1 and prm2 through master data and the AllCsvList singleton. SetText builds
 * a kind-based sentence through a UiLabelTextId added to this object.
 */
using UnityEngine;
using Kotodama;
using UniLinq;

public class ReportInfomationItem : MonoBehaviour {


	/// <summary>
	/// Base for cause texts, so prizeCauseId 3 gives text 60005003.
	/// </summary>
	const int TEXT_ID = 60005000;

	public UiLabelTextId titleLabel;
	public UiLabelTextId contentLabel;
	public UiLabelTextId dateLabel;

	public void SetInfomation(u_Prize _prize){

		// prizeCauseId 0 and 999 take the custom path: textId if it is set, otherwise the literal
		// titleText. With neither, titleLabel is left unchanged. Any other cause uses TEXT_ID +
		// cause unless textId overrides the title.
		if (_prize.prizeCauseId != 0 && _prize.prizeCauseId != 999)
		{
		    if (_prize.textId != 0)
		    {
				titleLabel.SetTextId(_prize.textId);
		    }
		    else {
				titleLabel.SetTextId(TEXT_ID + _prize.prizeCauseId );
		    }
		}
		else {
			if (_prize.textId != 0)
			{
				titleLabel.SetTextId(_prize.textId);
			}
			else if (_prize.titleText != string.Empty)
			{
				titleLabel.SetLabelText(_prize.titleText);
			}
		}

		if (_prize.prizeCauseId != 0 && _prize.prizeCauseId != 999)
		{

			// Uses text number 2 of the cause text. P1 and P2 are then filled by successive calls
			// from the textId text, the kind's name text, SetText1 and SetText2.
			contentLabel.SetTextId(TEXT_ID + _prize.prizeCauseId);
		    contentLabel.SetTextNo(2);
		    if (_prize.textId != 0)
		    {
				contentLabel.LabelReplaceP2(SingletonMonoBehaviour<AllCsvList>.instance.GetText(_prize.textId,1));
		    }
			contentLabel.LabelReplaceP1(SingletonMonoBehaviour<AllCsvList>.instance.GetText(GetKindTextID(_prize),1));
			contentLabel.LabelReplaceP1(SetText1(_prize));
			contentLabel.LabelReplaceP2(SetText2(_prize));
		}
		else
		{
			// If textId is 0 and bodyText is empty, contentLabel is left unchanged; with textId
			// set, the raw kind number fills P1.
			if (_prize.textId != 0)
			{
				contentLabel.SetTextId(_prize.textId);
				contentLabel.SetTextNo(2);
				contentLabel.LabelReplaceP1(_prize.kind);
			}
			else if (_prize.bodyText != string.Empty)
			{
				contentLabel.SetLabelText(_prize.bodyText);
			}
		}

		dateLabel.SetLabel();
		dateLabel.LabelDateTime(_prize.regTime);
	}

 	/// <summary>
 	/// Kinds 1 to 8 map to fixed text ids, and any other kind returns 0.
 	/// </summary>
 	public int GetKindTextID(u_Prize uPrize)
    {
        int text_id = 0;
        switch (uPrize.kind)
        {
            case 1: text_id = 50012001; break; //STR pp1，pp5，pp10の
            case 2: text_id = 50012002; break; //INT pp1，pp5，pp10の
            case 3: text_id = 50012003; break; //SOU pp1，pp5，pp10の
            case 4: text_id = 50012004; break; //HAR pp1，pp5，pp10の
            case 5: text_id = 50012005; break; //カードプレイヤー名，“LOVE＋1のカードを使っている役者が20人以上でノーマルの声優”
            case 6: text_id = 50365019; break; //衣装の名前
            case 7: text_id = 50012007; break; //kp
            case 8: text_id = 50012008; break; //item
        }
        return text_id;
    }


	public string SetText1(u_Prize uPrize)
	{
	    string text = null;
	    switch (uPrize.kind)
	    {
	        case 1: break; //STR pp1，pp5，pp10の
	        case 2: break; //INT pp1，pp5，pp10の
	        case 3: break; //SOU pp1，pp5，pp10の
	        case 4: break; //HAR pp1，pp5，pp10の
	        case 5:
	            //カードプレイヤー名，“LOVE＋1のカードを使っている役者が20人以上でノーマルの声優”
	            m_Serif mserif = KotodamaDataManager.getMst<m_Serif>().Where(p => p.id == uPrize.prm1).FirstOrDefault();
	            Kotodama.Card card = new Kotodama.Card(mserif.charaId, uPrize.prm1, uPrize.prm2);
	            text = card.CardName;
	            break;
	        case 6:
	            //衣装の名前
	            var dress = SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id(uPrize.prm1);
	            var mChara = KotodamaDataManager.getMst<m_Chara>().Where(p => p.id == dress.CharaNo).FirstOrDefault();
	            if (mChara != null)
	            {
	                text = SingletonMonoBehaviour<AllCsvList>.instance.GetText(mChara.textId, 14);
	            }
	            break;
	        case 7://ライフ上限
	            text = uPrize.prm2.ToString();
	            break;
	        case 8://消費アイテム
	            ItemWork itm = new ItemWork();
	            itm.InitItemId(uPrize.prm1,uPrize.prm2);
	            text = SingletonMonoBehaviour<AllCsvList>.instance.GetText(itm.GetItemName,1);
	            break;
	        default: break;
	    }
	    return text;
	}

	/// <summary>
	/// Second placeholder: prm2 as a string for kinds 1 to 4 and 8, the dress's DressName for kind
	/// 6, and null for 5, 7 and unknown kinds.
	/// </summary>
	public string SetText2(u_Prize uPrize)
	{
	    string text = null;
	    switch (uPrize.kind)
	    {
	        case 1:
	            text = uPrize.prm2.ToString();
	            break; //STR pp1，pp5，pp10の
	        case 2:
	            text = uPrize.prm2.ToString();
	            break; //INT pp1，pp5，pp10の
	        case 3:
	            text = uPrize.prm2.ToString();
	            break; //SOU pp1，pp5，pp10の
	        case 4:
	            text = uPrize.prm2.ToString();
	            break; //HAR pp1，pp5，pp10の
	        case 5:
	            break; //カードプレイヤー名，“LOVE＋1のカードを使っている役者が20人以上でノーマルの声優”
	        case 6:
	            //衣装の名前
	            var dress = SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id(uPrize.prm1);
	            text = dress.DressName;
	            break;
	        case 7://ライフ上限
	            break;
	        case 8://消費アイテム
	            text = uPrize.prm2.ToString();
	            break;
	        default: break;
	    }
	    return text;
	}

	/// <summary>
	/// Each call adds a new UiLabelTextId to this GameObject, sets its text id and replacements by
	/// kind, and returns the text of the UILabel on that object. An unknown kind returns that
	/// label's text untouched.
	/// </summary>
	public string SetText(u_Prize uPrize)
	{
		UiLabelTextId labelText = gameObject.AddComponent<UiLabelTextId>();

	    switch (uPrize.kind)
	    {
	        case 1:
	            labelText.SetTextId(50012001);//STR pp1，pp5，pp10の
	            labelText.LabelReplaceP2(uPrize.prm2);
	            break;
	        case 2:
	            labelText.SetTextId(50012002);//INT pp1，pp5，pp10の
	            labelText.LabelReplaceP2(uPrize.prm2);
	            break;
	        case 3:
	            labelText.SetTextId(50012003);//SOU pp1，pp5，pp10の
	            labelText.LabelReplaceP2(uPrize.prm2);
	            break;
	        case 4:
	            labelText.SetTextId(50012004);//HAR pp1，pp5，pp10の
	            labelText.LabelReplaceP2(uPrize.prm2);
	            break;
	        case 5:
	            labelText.SetTextId(50012005);//カードプレイヤー名，“LOVE＋1のカードを使っている役者が20人以上でノーマルの声優”
	            m_Serif mserif = KotodamaDataManager.getMst<m_Serif>().Where(p => p.id == uPrize.prm1).FirstOrDefault();
	            Kotodama.Card card = new Kotodama.Card(mserif.charaId, uPrize.prm1, uPrize.prm2);
	            labelText.LabelReplaceP1(card.CardName);
	            break;
	        case 6:
	            labelText.SetTextId(50012006);//衣装の名前
	            var dress = SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id(uPrize.prm1);
	            labelText.LabelReplaceP1(dress.DressName);
	            break;
	        case 7:
	            labelText.SetTextId(50012007);//ライフ上限
	            labelText.LabelReplaceP1(uPrize.prm2);
	            break;
	        case 8:
	            labelText.SetTextId(50012008);//消費アイテム
	            ItemWork itemWork = new ItemWork();
	            itemWork.InitItemId(uPrize.prm1,uPrize.prm2);
	            labelText.LabelReplaceP1(SingletonMonoBehaviour<AllCsvList>.instance.GetText(itemWork.GetItemName,1));
	            labelText.LabelReplaceP2(uPrize.prm2);
	            break;
	        default: break;
	    }
	    return labelText.GetComponent<UILabel>().text;
	}

	void Start () {
		
	}
	
	void Update () {
		
	}
}
