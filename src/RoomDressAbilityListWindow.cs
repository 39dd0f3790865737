/*
 * Fills an ability odds window for one grade. It takes that grade's rate and rate number from the
 * given record and shows them in the labels. It then lists every ability whose id appears in the
 * matching m_AbilityRate rows.
 */
using System;
using System.Collections.Generic;
using UniLinq;

using Kotodama;

public class RoomDressAbilityListWindow : UnityEngine.MonoBehaviour
{
    public AbilityItem abilityItemGrade = null;
    public UiLabelTextId titleLabel = null;
    public UiLabelTextId oddsLabel = null;
    public ScrollViewItemControll ScrViewContrll = null;

    public void SetWindow(m_AbilityGeneRate magr, Int32 grade)
    {
        Int32 abi_rate = 0;
        Int32 rate_no = 0;
        // Grades 1 to 4 are read; any other grade leaves both rate and rate number at 0.
        switch (grade)
        {
            case 1:
                abi_rate = magr.rate1;
                rate_no = magr.abilityRateNo1;
                break;
            case 2:
                abi_rate = magr.rate2;
                rate_no = magr.abilityRateNo2;
                break;
            case 3:
                abi_rate = magr.rate3;
                rate_no = magr.abilityRateNo3;
                break;
            case 4:
                abi_rate = magr.rate4;
                rate_no = magr.abilityRateNo4;
                break;
            default:
                break;
        }
        // For example, grade 2 gives text id 50000062.
        titleLabel.SetTextId(50000060 + grade);
        oddsLabel.LabelReplaceP1ReWrite(abi_rate);
        List<Int32> id_list = KotodamaDataManager.getMst<m_AbilityRate>().Where(p => p.no == rate_no).Select(p => p.abilityId).ToList<Int32>();
        // Abilities follow m_Ability order, not id_list order, and an id repeated in the rate rows
        // is listed once.
        List<m_Ability> abi_list = KotodamaDataManager.getMst<m_Ability>().Where(p => id_list.Contains(p.id)).ToList<m_Ability>();
        ScrViewContrll.CreateScrollViewItem(abi_list.Count);
        List<UnityEngine.GameObject> i_list = ScrViewContrll.ItemList;
        Int32 i = 0;
        foreach (UnityEngine.GameObject item in i_list)
        {
            AbilityItem ai_window = item.GetComponent<AbilityItem>();
            ai_window.SetItem(abi_list[i]);
            i++;
        }
        ScrViewContrll.ItemIn();
        if (id_list.Count > 0)
        {
            // The header item shows the first matched id; with no matches it is left unchanged.
            abilityItemGrade.SetItem(id_list.First());
        }
    }
    void Update()
    {

    }

}
