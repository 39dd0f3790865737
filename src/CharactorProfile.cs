/*
 * Looks up the m_Chara master row with the given id and puts its text id on every assigned label;
 * with no match the labels stay unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CharactorProfile : MonoBehaviour
{
    public List<UiLabelTextId> profLabelList = new List<UiLabelTextId>();

    public void SetProfile(int seiyu_no)
    {
        m_Chara ms_c = KotodamaDataManager.getMst<m_Chara>().Where(p => p.id == seiyu_no).FirstOrDefault();
        if (ms_c == null)
            return;
        foreach (UiLabelTextId ul in profLabelList) if(ul)
            ul.SetTextId(ms_c.textId);
    }
}
