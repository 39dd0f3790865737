/*
 * Fills a work-category list item with the category's title and info texts and shows or hides its
 * new icon.
 */
using UnityEngine;
using Kotodama;

public class WorkCategoryItem : MonoBehaviour
{
    private const int BASE_CATEGORY_TEXT_ID = 18000000;

    public UiLabelTextId titleLabel;
    public UiLabelTextId infoLabel;
    public GameObject NewIconObj;

    public static int CategoryTextId( m_Work mw )
    {
        // For example, cate 3 gives text id 18000003.
        return BASE_CATEGORY_TEXT_ID + mw.cate;
    }

    public void SetCategory( m_Work mw ,bool new_flag )
    {
        titleLabel.SetTextId( CategoryTextId( mw ) );
        infoLabel.SetTextId( CategoryTextId( mw ) );
        infoLabel.SetTextNo(2);
        NewIconObj.SetActive(new_flag);

    }
}
