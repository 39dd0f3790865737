/*
 * Computes the price of a shop lineup entry. GetPrizeVol starts from the entry's resource amount
 * and adds a bonus from the price revision master chosen by GetPrizeLevel, which reads the user's
 * current level of only the first prize in the entry's prize set.
 */
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// ショップ 賞品設定
/// </summary>
public class ShopPrizeSetting
{

    /// <summary>
    /// 賞品ボリュームの取得
    /// </summary>
    /// <returns></returns>
    public static int GetPrizeVol(m_ShopLineup _mShopLineup)
    {
        //ショップ商品マスタがない
        if (_mShopLineup == null) return 0;

        // A revision number of 0 or below keeps the base amount unchanged.
        int vol = _mShopLineup.resourceVol;
        //ショップ商品が上昇するか
        if (_mShopLineup.shopPriceReviNo > 0)
        {
            int _level = GetPrizeLevel(_mShopLineup);

            // Of the rows with this revision number and lv at most the user's level, the last in
            // master order is used. Example: with rows lv 0 (+100) and lv 3 (+200) and a level of
            // 4, both match and +200 is added.
            var Bonus = KotodamaDataManager.getMst<m_ShopPriceReviDress>()
                .Where(p => p.no == _mShopLineup.shopPriceReviNo && p.lv <= _level)
                .LastOrDefault();

            if (Bonus != null)
            {
                vol += Bonus.addVol;
            }
        }

        return vol; 
    }

    /// <summary>
    /// 購入賞品のレベルを取得する
    /// </summary>
    /// <returns></returns>
    public static int GetPrizeLevel(m_ShopLineup _mShopLineup)
    {
        //ショップ商品マスタがない
        if (_mShopLineup == null) return 0;

        int lv = 0;

        //賞品セットマスタの参照IDが一致するパラメータを配列に格納
        List<m_PrizeSet> mPrizeSet = KotodamaDataManager.getMst<m_PrizeSet>().FindAll(p => p.no == _mShopLineup.prizeSetId);

        // Only serif (kind 5) and dress (kind 6) prizes have a level; other kinds, unowned prizes
        // and an empty set give 0.
        if (mPrizeSet != null && mPrizeSet.Count > 0)
        {
            //受け取る賞品に応じた処理を行う
            m_Prize mP = KotodamaDataManager.getMst<m_Prize>()
                       .Where(p => p.id == mPrizeSet[0].prizeId)
                       .FirstOrDefault();

            if (mP == null) return 0;

            //賞品が、セリフなら
            if (mP.kind == 5)
            {
                u_Serif serif = KotodamaDataManager.getUser<u_Serif>().Where(p => p.serifId == mP.prm1).FirstOrDefault();
                if (serif != null)
                    lv = serif.lv;
            }

            //賞品が、衣装なら
            if (mP.kind == 6)
            {
                u_Dress dress = KotodamaDataManager.getUser<u_Dress>().Where(p => p.dressId == mP.prm1).FirstOrDefault();
                if (dress != null)
                    lv = dress.lv;
            }
        }

        return lv;
    }
}
