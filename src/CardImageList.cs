/*
 * Packs card images into shared 1024×2048 atlas textures. Each atlas is cut into 128×256 cells, 8
 * across and 8 down, so it holds 64 cards. GetInfo reserves one cell per card file name on the
 * first request, starts a new atlas when the current one is full, and starts the load. The load
 * callback copies the pixels into the reserved cell. Update pushes the pixel changes to the
 * texture once an atlas has no loads pending. Sprites are returned at once but show transparent
 * until that apply happens.
 */
using Kotodama;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardImageList : SingletonMonoBehaviour<CardImageList>
{
    private const int TEX_WIDTH = 1024;
    private const int TEX_HEIGHT = 2048;
    private const int CARD_IDX_WIDTH = 128;
    private const int CARD_IDX_HEIGHT = 256;
    private const int COUNT_WIDTH = TEX_WIDTH / CARD_IDX_WIDTH;
    private const int COUNT_HEIGHT = TEX_HEIGHT / CARD_IDX_HEIGHT;
    private const int LIST_MAX = COUNT_WIDTH * COUNT_HEIGHT;

    /// <summary>
    /// The sprite rectangle, 122×170, sits at the bottom-left corner of each 128×256 cell.
    /// </summary>
    public static int CARD_WIDTH = 122;
    public static int CARD_HEIGHT = 170;

    private TextureWork ActiveTextureWork;

    private List<TextureWork> textureWorkList = new List<TextureWork>();
    private Dictionary<string, CardImageInfo> cardImages = new Dictionary<string, CardImageInfo>();

    // デバッグ用
    public bool applyCheck = false;
    public List<Texture> debug_tex_list = new List<Texture>();
    public List<string> debug_string_list = new List<string>();

    /// <summary>
    /// One atlas. idxCount is the next free cell, loadingCount the number of loads still pending,
    /// and updateFlag marks pixels not yet applied.
    /// </summary>
    private class TextureWork
    {
        public Texture2D texture;
        public bool updateFlag;
        public int idxCount;
        public int loadingCount;

        public TextureWork()
        {
            texture = new Texture2D(TEX_WIDTH, TEX_HEIGHT, TextureFormat.RGBA32, false, false);
            // Every pixel starts as transparent black, so empty cells and cards still loading draw
            // nothing.
            var color_list = new Color[TEX_WIDTH * TEX_HEIGHT];
            for (int i = 0; i < TEX_WIDTH * TEX_HEIGHT; i++)
            {
                color_list[i] = new Color(0, 0, 0, 0);
            }
            texture.SetPixels(color_list);
            texture.filterMode = FilterMode.Point;
            idxCount = 0;
            loadingCount = 0;
        }

        /// <summary>
        /// Does nothing while any load in this atlas is pending, so Apply runs once after the last
        /// card's pixels are written.
        /// </summary>
        public void TexApply()
        {
            if (!updateFlag || loadingCount > 0)
            {
                return;
            }
            texture.Apply();
            updateFlag = false;
        }

        public void DestroyWork()
        {
            DestroyImmediate(texture);
            texture = null;
        }
    }

    private class CardImageInfo
    {
        public Sprite spr { get; private set; }
        public bool IsActive;

        private TextureWork texWork;

        public CardImageInfo(string card_filename, TextureWork tex_work, bool async_flag)
        {
            texWork = tex_work;
            texWork.loadingCount++;
            // Cell index 10 gives x = (10 % 8) × 128 = 256 and y = (10 / 8) × 256 = 256. The
            // sprite pivot is its bottom-left corner.
            int x = ((texWork.idxCount % COUNT_WIDTH) * CARD_IDX_WIDTH);
            int y = ((texWork.idxCount / COUNT_WIDTH) * CARD_IDX_HEIGHT);
            spr = Sprite.Create(texWork.texture, new Rect(x, y, CARD_WIDTH, CARD_HEIGHT), new Vector2(0, 0));

            if (async_flag)
            {
                SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(card_filename, LoadFinishDelegate, CacheLevel.ProtectDress);
            }
            else
            {
                SingletonMonoBehaviour<ResourceLoader>.instance.LoadResource(card_filename, LoadFinishDelegate, CacheLevel.ProtectDress);
            }

            texWork.updateFlag = true;
            texWork.idxCount++;
        }

        public void LoadFinishDelegate(ResourceData resData)
        {
            // The pending count drops before the error check, so a failed load still lets the
            // atlas be applied.
            IsActive = true;

            texWork.loadingCount--;

            if (texWork.texture == null || resData.obj == null)
            {
                Debug.Log("CardImageInfo error!");
                return;
            }

            Texture2D tex = resData.obj as Texture2D;
            // Copies the loaded texture row by row and writes it into the cell at the sprite
            // rectangle's origin.
            var color_list = new Color[tex.height * tex.width];
            for (int i = 0; i < tex.height; i++)
            {
                for (int j = 0; j < tex.width; j++)
                {
                    color_list[j + i * tex.width] = tex.GetPixel(j, i);
                }
            }
            texWork.texture.SetPixels((int)spr.rect.x, (int)spr.rect.y, tex.width, tex.height, color_list);
        }
    }

    void Awake()
    {
        // シーン上にCardImageListが複数ある場合、残りのものは削除
        if (this != instance)
        {
            Destroy(gameObject);
            return;
        }

        gameObject.AddComponent<SpriteRenderer>();
    }

    private void OnDestroy()
    {
        ClearWork();
    }

    /// <summary>
    /// applyCheck stays set while any atlas still has pending loads, so Apply is retried on later
    /// frames.
    /// </summary>
    void Update()
    {
        if (applyCheck)
        {
            applyCheck = false;
            foreach (var wk in textureWorkList)
            {
                wk.TexApply();
                if (wk.loadingCount > 0)
                {
                    applyCheck = true;
                }
            }
        }
    }

    public void ClearWork()
    {
        foreach (var v in textureWorkList)
        {
            v.DestroyWork();
        }
        textureWorkList.Clear();
        cardImages.Clear();
        ActiveTextureWork = null;
    }

    /// <summary>
    /// Results are cached by card file name. A repeat request returns the same cell without loading
    /// again.
    /// </summary>
    private CardImageInfo GetInfo(Card cd, bool apply)
    {
        string card_filename = cd.CardFileName;
        if (!cardImages.ContainsKey(card_filename))
        {
            // A new atlas is created when none exists yet or when the current one holds 64 cards.
            if (ActiveTextureWork == null || ActiveTextureWork.idxCount >= LIST_MAX)
            {
                ActiveTextureWork = new TextureWork();
                textureWorkList.Add(ActiveTextureWork);
                debug_tex_list.Add(ActiveTextureWork.texture);
            }
            debug_string_list.Add(card_filename);
            cardImages.Add(card_filename, new CardImageInfo(card_filename, ActiveTextureWork, apply));
        }
        return cardImages[card_filename];
    }

    /// <summary>
    /// カード画像を受け取るメソッド
    /// </summary>
    /// <param name="cd">取得したいカード</param>
    /// <returns></returns>
    public Sprite GetCardSprite(Card cd)
    {
        CardImageInfo c_info = GetInfo(cd, true);
        applyCheck = true;
        return c_info.spr;
    }

    /// <summary>
    /// カード画像を受け取るメソッド
    /// </summary>
    /// <param name="cd">取得したいカード</param>
    /// <returns></returns>
    public void SetCardAdd(Card cd)
    {
        GetInfo(cd, false);
    }

    /// <summary>
    /// GetCardSpriteBlock用
    /// </summary>
    public void TextureApply()
    {
        applyCheck = true;
    }
}
