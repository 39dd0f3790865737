/*
 * Maps an icon kind and two parameters to display text, an icon number and a held amount, and
 * places loaded icon resources under NGUI objects. Text and IconNo look the kind up in csv text or
 * master item data, IconName turns the IconNo result into a resource name, and IconSet or
 * DressIconSet load that resource asynchronously and attach it as a child. IconNum reads the
 * player's current amount from KotodamaDataManager, and CheckIconItem compares that amount with a
 * required one. The int overloads only cast to IconKind, so values outside the enum reach the
 * fallback branches.
 */
using System;
using System.Linq;
using Kotodama;
using UnityEngine;

public class KotodamaIconKind : MonoBehaviour {
    private const int KIND_TEXT_BASE_ID = 50010000;
    private const int KIND_TYPE_BASE_ID = 50000010;

    private const int KIND_TYPE_ICON_ID = 10;

    private const int KIND_EVENT_POINT_ID = 24000000;

    public enum IconKind {
        None = 0,
        Coin = 1,
        Money = 2,
        Crystal = 3,
        Stamina = 4,
        Serif = 5,
        Dress = 6,
        Exp = 7,
        Item = 8,
        BPoint = 9,
        VSPoint = 10,

        Type = 11,
		TimeShort = 12,

        EventP = 101,
    }

    public static string Text( int kind, int prm1, int prm2 ) {
        return Text( (IconKind)kind, prm1, prm2 );
    }

    public static int IconNo( int kind, int prm1, int prm2 ) {
        return IconNo( (IconKind)kind, prm1, prm2 );
    }

    public static string IconName( int kind, int prm1, int prm2 ) {
        return IconName( (IconKind)kind, prm1, prm2 );
    }

    public static void IconSet( GameObject tgt_obj, string icon_name ) {
        IconSet( tgt_obj, icon_name, true );
    }

    public static string Text( IconKind kind, int prm1, int prm2 ) {
        string rt = string.Empty;

        if( kind == IconKind.Serif ) {
            Card card = SingletonMonoBehaviour<AllCsvList>.instance.GetCardInfo2Id( prm1 );
            rt = card.CardName;

        } else if( kind == IconKind.Dress ) {
            Dress dress = SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( prm1 );
            rt = dress.DressName;

        } else if( kind == IconKind.Exp ) {
            rt = SingletonMonoBehaviour<AllCsvList>.instance.GetText( 50100007, 1 );

        } else if( kind == IconKind.Item ) {
            m_Item item = KotodamaDataManager.getMst<m_Item>( ).Where( p => p.id == prm1 ).FirstOrDefault( );
            if( item != null ) {
                rt = SingletonMonoBehaviour<AllCsvList>.instance.GetText( item.textId, 1 );
            }

        } else if( kind == IconKind.Type ) {
            // The Type text id is the base plus prm1, e.g. prm1 3 gives 50000013.
            rt = SingletonMonoBehaviour<AllCsvList>.instance.GetText( KIND_TYPE_BASE_ID + prm1, 1 );

        } else if( (int)kind >= 101 ) {
            // Kinds from 101 up use the event point base, e.g. EventP gives 24000101.
            rt = SingletonMonoBehaviour<AllCsvList>.instance.GetText( KIND_EVENT_POINT_ID + (int)kind, 1 );

        } else {
            // Other kinds add their value to the default base, e.g. Coin gives 50010001 and
            // Stamina gives 50010004.
            rt = SingletonMonoBehaviour<AllCsvList>.instance.GetText( KIND_TEXT_BASE_ID + (int)kind, 1 );
        }

        rt = rt.Replace( "@param2@", string.Empty );

        return rt;
    }

    public static int IconNo( IconKind kind, int prm1, int prm2 ) {
        
		// An Item with a master row uses its image id; an unknown item falls through and returns
		// 8, the Item value itself.
		if( kind == IconKind.Item ) {
            m_Item item = KotodamaDataManager.getMst<m_Item>( ).Where( p => p.id == prm1 ).FirstOrDefault( );
            if( item != null ) {
                return item.imgId;
            }
        }

        if( kind == IconKind.Type ) {
            // Type icons are offset by prm1, e.g. prm1 3 gives 13.
            return KIND_TYPE_ICON_ID + prm1;
        }


        return (int)kind;
    }

    public static string IconName( IconKind kind, int prm1, int prm2 ) {

        return KotodamaCommon.IconName( IconNo( kind, prm1, prm2 ) );
    }

    /// <summary>
    /// When tgt_child_genocide is true, existing children are destroyed first so the new icon
    /// replaces them; Destroy takes effect at the end of the frame. The load finishes later through
    /// AsyncDelegate.
    /// </summary>
    public static void IconSet( GameObject tgt_obj, string icon_name, bool tgt_child_genocide ) {
        if( tgt_child_genocide == true ) {
            foreach( GameObject child in tgt_obj.GetChildren( true ) ) {
                Destroy( child );
            }
        }
        SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync( icon_name, AsyncDelegate, tgt_obj, CacheLevel.Normal );
    }

    /// <summary>
    /// Runs when the load finishes. The target may have been destroyed by then, and Unity's null
    /// check on tgt_obj catches that. Depth is copied so the icon draws at the target's layer.
    /// </summary>
    static void AsyncDelegate( GameObject tgt_obj, ResourceData resData ) {
        if( resData.obj ) {
            if( tgt_obj ) {
                // 引数で受け取ったデータからインスタンスを作成する
                GameObject o = Instantiate( resData.obj ) as GameObject;

                // 作成したオブジェクトを子要素に登録する
                NguiSupport.SetParent( o, tgt_obj.transform );

                UIWidget tgt_w = tgt_obj.GetComponent<UIWidget>();
                UIWidget lod_w = o.GetComponent<UIWidget>();
                if( tgt_w && lod_w ) {
                    lod_w.depth = tgt_w.depth;
                }
            }
        }
    }





    /// <summary>
    /// Works like IconSet, except that the loaded asset is treated as a Texture and shown on a new
    /// UITexture child.
    /// </summary>
    public static void DressIconSet( GameObject tgt_obj, string icon_name, bool tgt_child_genocide ) {
        if( tgt_child_genocide == true ) {
            foreach( GameObject child in tgt_obj.GetChildren( true ) ) {
                Destroy( child );
            }
        }
        SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync( icon_name, DressIconAsyncDelegate, tgt_obj, CacheLevel.Normal );
    }

    static void DressIconAsyncDelegate( GameObject tgt_obj, ResourceData resData ) {
        if( resData.obj ) {
            if( tgt_obj ) {
                // 引数で受け取ったデータからインスタンスを作成する

                GameObject o = new GameObject( );
                // UITexture is an NGUI widget, so the depth copy below finds it as lod_w.
                UITexture ui_t = o.AddComponent<UITexture>();
                // If the asset is not a Texture, the as cast yields null and the texture stays
                // empty.
                ui_t.mainTexture = resData.obj as Texture;

                // 作成したオブジェクトを子要素に登録する
                NguiSupport.SetParent( o, tgt_obj.transform );

                UIWidget tgt_w = tgt_obj.GetComponent<UIWidget>();
                UIWidget lod_w = o.GetComponent<UIWidget>();
                if( tgt_w && lod_w ) {
                    lod_w.depth = tgt_w.depth;
                }
            }
        }
    }








    /// <summary>
    /// These wrappers pass prm1 as 0 because amount kinds ignore it; prm2 is the required amount.
    /// </summary>
    public static bool CheckCoin( int prm2 ) {
        return CheckIconItem( IconKind.Coin, 0, prm2 );
    }
    
    public static bool CheckMoney( int prm2 ) {
        return CheckIconItem( IconKind.Money, 0, prm2 );
    }
    
    public static bool CheckCrystal( int prm2) {
        return CheckIconItem( IconKind.Crystal, 0, prm2 );
    }
    
    public static bool CheckStamina( int prm2 ) {
        return CheckIconItem( IconKind.Stamina, 0, prm2 );
    }
    
    public static bool CheckBPoint( int prm2 ) {
        return CheckIconItem( IconKind.BPoint, 0, prm2 );
    }


    public static bool CheckIconItem( int kind, int prm1, int prm2 ) {



        return CheckIconItem( (IconKind)kind, prm1, prm2 );
    }
    
    public static int IconNum( int kind, int prm1 ) {
        return IconNum( (IconKind)kind, prm1 );
    }

    /// <summary>
    /// None always passes. Amount kinds pass when the required prm2 is at most the held amount,
    /// e.g. 100 needed with 80 held fails. Serif and Dress pass when owned, and Exp, Type, VSPoint
    /// and TimeShort always fail.
    /// </summary>
    public static bool CheckIconItem( IconKind kind, int prm1, int prm2 ) {
        if( kind == IconKind.None ) {
            return true;
        }

        int num = IconNum( kind, prm1 );

        if( kind == IconKind.Coin || kind == IconKind.Money || kind == IconKind.Crystal || kind == IconKind.Stamina || kind == IconKind.BPoint || kind == IconKind.Item || kind == IconKind.EventP ) {
            if( prm2 <= num ) {
                return true;
            }

        } else if( kind == IconKind.Serif || kind == IconKind.Dress ) {
            if( num > 0 ) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the held amount, with prm1 naming the id where one is needed. VSPoint, Type and
    /// TimeShort give 0, and an item or point with no user row also counts as 0.
    /// </summary>
    public static int IconNum( IconKind kind, int prm1 ) {

        if( kind == IconKind.None ) {
            return 0;

        } else if( kind == IconKind.Coin ) {
            return KotodamaDataManager.coin;

        } else if( kind == IconKind.Money ) {
            return KotodamaDataManager.money;

        } else if( kind == IconKind.Crystal ) {
            return KotodamaDataManager.crystal;

        } else if( kind == IconKind.Stamina ) {
            return KotodamaDataManager.stamina;

        } else if( kind == IconKind.BPoint ) {
            return KotodamaDataManager.bp;

        } else if( kind == IconKind.Serif ) {
            // Serif and Dress report ownership as 1 or 0, not a count.
            bool complateFlag = KotodamaDataManager.getUser<u_Serif>().Any( p => p.serifId == prm1 );
            return ( complateFlag ? 1 : 0 );

        } else if( kind == IconKind.Dress ) {
            bool haveFlag = KotodamaDataManager.getUser<u_Dress>().Any( p => p.dressId == prm1 );
            return ( haveFlag ? 1 : 0 );

        } else if( kind == IconKind.Exp ) {
            // Exp reports the character's fan value.
            return KotodamaDataManager.u_chara.fan;

        } else if( kind == IconKind.Item ) {
            u_Item u = KotodamaDataManager.getUser<u_Item>().Where( p => p.itemId == prm1 ).FirstOrDefault( );

            return ( u == null ? 0 : u.num );


        } else if( (int)kind >= 101 ) {
            // Point rows are matched on the kind value itself, e.g. EventP reads the row whose
            // kind is 101.
            u_Point p = KotodamaDataManager.getUser<u_Point>().Where( q => q.kind == (int)kind ).FirstOrDefault( );

            return ( p == null ? 0 : p.vol );
        }

        return 0;
    }


}
