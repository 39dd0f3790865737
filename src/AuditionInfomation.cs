/*
 * Fills an audition information panel from an audition record and, for the versions that take an
 * opponent, compares the player's deck with an opponent's deck on three stats. Each public entry
 * point calls SetAuditionData first, and three of them then call SetSeiyuData. SetAuditionData
 * sets whichever labels are assigned and turns on one state child per type icon. SetSeiyuData
 * works out a card-per-cost ratio for each colour on both sides and passes each pair to
 * SetStatusText, which maps the ratio between them to a text id.
 */
using System.Collections.Generic;
using Kotodama;
using UnityEngine;

public class AuditionInfomation : MonoBehaviour
{
	public UiLabelTextId    titleLabel;
	public UiLabelTextId    infomationLabel;
	public UiLabelTextId    difficultLabel;
	public UiLabelTextId    ruleLabel;
	public UiLabelTextId    conditionLabel;
	public UiLabelTextId    actLabel;
	public UiLabelTextId    lifeLabel;

	public UiLabelTextId    enemyNameLabel;
	public UiLabelTextId    enemyProfLabel;
	
	public UiLabelTextId    voiceLabel;
	public UiLabelTextId    experessLabel;
	public UiLabelTextId    SenseLabel;
	
    public GameObject titleLogoYard;
    public List<GameObject> typeIconList = new List<GameObject>();

	/// <summary>
	/// Of the children "01", "02" and "03", exactly one is turned on: the first when param is zero,
	/// the second when it is positive, the third when it is negative.
	/// </summary>
	void SetTypeIcon( GameObject obj, int param )
	{
		obj.transform.FindChild("01").gameObject.SetActive( param==0 ? true : false );
		obj.transform.FindChild("02").gameObject.SetActive( param>0 ? true : false );
		obj.transform.FindChild("03").gameObject.SetActive( param<0 ? true : false );
	}
	
	/// <summary>
	/// Every label except titleLabel is null-checked on its own, so a panel can assign only some of
	/// them. The title text is set only when showCate is 7; otherwise it is cleared so an earlier
	/// title does not remain.
	/// </summary>
	void SetAuditionData( m_Audition ma )
	{
		if(titleLogoYard)
		{
			AuditionLogo.LogoSetting( titleLogoYard, ma );
		}
		if(titleLabel!=null)
		{
			if(ma.showCate==7)
			{
				titleLabel.SetText( ma.textId, 1 );
			}
			else
			{
				titleLabel.SetLabelText( string.Empty );
			}
		}
		if (infomationLabel) {
			infomationLabel.SetText (ma.textId, 2);
		}
		if (difficultLabel) {
			difficultLabel.SetText (50000040 + ma.difficulty, 1);
		}
        if (conditionLabel) {
            conditionLabel.SetLabelText (AuditionCalc.JudgeKindText (ma));
        }
		if (ruleLabel) {
            ruleLabel.LabelReplaceP1ReWrite(ma.roundCost);
		}
		if (actLabel) {
			actLabel.LabelReplaceP1ReWrite (ma.roundSerifNum);
		}
		if (lifeLabel) {
			lifeLabel.LabelReplaceP1ReWrite (ma.life);
		}
		CharaTypeParam ctp = AuditionCalc.AuditionTypeParam( ma );
		// Icon i shows type parameter i+1, so the type parameters are 1-based while the icon list
		// is 0-based.
		for(var i=0; i<typeIconList.Count; i++)
		{
		    SetTypeIcon( typeIconList[i], ctp.TypeParamGet(i+1) );
        }
	}
	
	/// <summary>
	/// Picks a text id from the band param2 falls in, measured against param1. The multiply happens
	/// before the integer divide. Example: param1=100, param2=110 gives 120&lt;110 false, then
	/// 105&lt;110 true, so 54003202.
	/// </summary>
	void SetStatusText( UiLabelTextId label, int param1, int param2 )
	{
		if(!label)
		{
			return;
		}
		int vol = 54003205;
		if(param1 * 120/100 < param2)
		{
			vol = 54003201;
		}
		else
		if(param1 * 105/100 < param2)
		{
			vol = 54003202;
		}
		else
		if(param1 * 95/100 < param2)
		{
			vol = 54003203;
		}
		else
		if(param1 * 80/100 < param2)
		{
			vol = 54003204;
		}
		else
		{
			vol = 54003205;
		}
		label.SetTextId(vol);
	}

    void SetSeiyuData( UserStatus enemy_status )
	{
		enemyNameLabel.SetText( enemy_status.GetSeiyu().TextId, 1 );
		enemyProfLabel.SetText( enemy_status.GetSeiyu().TextId, 3 );
		DeckParam mydp  = new DeckParam( KotodamaCommon.myCardDeck     .NowDeck, KotodamaCommon.myStatus    .GetSeiyu().TotalTypesParam, null );
		DeckParam enemy = new DeckParam( enemy_status.MyCardDeckSet.NowDeck, enemy_status      .GetSeiyu().TotalTypesParam, null );
		// A cost of zero or less is clamped to 1 so the divisions below cannot divide by zero.
		// Example: Card_R=250 with Cost_R=0 gives 250/1=250.
		int mybv = mydp.Cost_R<=0 ? 1 : mydp.Cost_R;
		int mygv = mydp.Cost_G<=0 ? 1 : mydp.Cost_G;
		int mybc = mydp.Cost_B<=0 ? 1 : mydp.Cost_B;
		int enemyv = enemy.Cost_R<=0 ? 1 : enemy.Cost_R;
		int enemyg = enemy.Cost_G<=0 ? 1 : enemy.Cost_G;
		int enemyc = enemy.Cost_B<=0 ? 1 : enemy.Cost_B;
		int param1_1 = mydp.Card_R/mybv;
		int param2_1 = mydp.Card_G/mygv;
		int param3_1 = mydp.Card_B/mybc;
		int param1_2 = enemy.Card_R/enemyv;
		int param2_2 = enemy.Card_G/enemyg;
		int param3_2 = enemy.Card_B/enemyc;
		SetStatusText( voiceLabel,      param1_1, param1_2 );
		SetStatusText( experessLabel,   param2_1, param2_2 );
		SetStatusText( SenseLabel,      param3_1, param3_2 );
		Debug.Log("\tvoiceLabel.SetLabelText    ("+param1_1+":"+param1_2+")");
		Debug.Log("\texperessLabel.SetLabelText ("+param2_1+":"+param2_2+")");
		Debug.Log("\tSenseLabel.SetLabelText    ("+param3_1+":"+param3_2+")");
	}
	
	public void SetInfomationBattleOption()
	{
		SetAuditionData( Btl2Main.mAudition );
	}

	public void SetInfomationEnemy()
	{
		SetAuditionData( Btl2Main.mAudition );
		SetSeiyuData( KotodamaCommon.enemyStatus );
	}
	
	public void SetInfomationLeague( m_Audition ma )
	{
		SetAuditionData( ma );
		SetSeiyuData( KotodamaCommon.enemyStatus );
	}
	
	public void SetInfomation ( m_Audition ma )
	{
		// Builds an opponent status from the audition's NPC id. InitCardAndDeck must run before
		// SetSeiyuData, because that method reads MyCardDeckSet.NowDeck.
		int npc_id = AuditionCalc.mAuditionNpcId( ma );
		Debug.Log("SetInfomation:npc_id="+npc_id);
		UserStatus status = new UserStatus(npc_id);
		status.InitCardAndDeck();
		SetAuditionData( ma );
		SetSeiyuData( status );
	}
}
