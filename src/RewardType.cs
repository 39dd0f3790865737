/*
 * Shows one gauge per type, pairing the player's base type value with the values carried by a
 * u_Chara. SetReward refills prizeTypeParam with eight values in Happy-to-Brave order.
 * SetTypeGauge then walks typeGaugeList, giving each gauge type number 1, 2 and onward. Each
 * number sets the gauge's name text id and the two values its gauge is built from.
 */
using UnityEngine;
using System.Collections.Generic;
using Kotodama;

public class RewardType : MonoBehaviour
{
	public List<TypeGauge> typeGaugeList;
	CharaTypeParam prizeTypeParam = new CharaTypeParam ();

	public void SetReward (u_Chara _uChara)
	{
		prizeTypeParam.TypeParamClear ();
		//　u_CharaのhappyからbraveまでのTypeです。
		prizeTypeParam.TypeParamSet (_uChara.happy, _uChara.angry, _uChara.sorry, _uChara.funny, _uChara.love, _uChara.hate, _uChara.desire, _uChara.brave);
		SetTypeGauge ();
	}

	void SetTypeGauge ()
	{
		CharaTypeParam seiyuTypeParam = Kotodama.KotodamaCommon.myStatus.GetSeiyu ().BaseTypesParam;
		int number = 1;

		foreach (TypeGauge typeGauge in typeGaugeList) {
			// Gauge n reads text id 50000010 + n, so the first gauge uses 50000011.
			typeGauge.typeName.text = SingletonMonoBehaviour<AllCsvList>.instance.GetText (50000010 + number, 1);
			typeGauge.InitGauge (seiyuTypeParam.TypeParamGet (number), prizeTypeParam.TypeParamGet (number));
			number++;
		}
	}

	// Use this for initialization
	void Start ()
	{
	}

	void Update ()
	{
	}

	/// <summary>
	/// Happy through Brave take the values 1 to 8, the same numbers SetTypeGauge passes for an
	/// eight-gauge list.
	/// </summary>
	public enum CharaType
	{
		None,
		Happy,   // ハッピー
		Angry,   // いかり
		Sorry,   //	かなしみ
		Funny,   //	たのしさ
		Love,    //	すき
		Hate,    //	きらい
		Desire,  //	つよさ
		Brave,   //	がんばる
	}
}
