/*
 * Shows one card as a UI widget: front image, score, cost and seal icons, or a back image, at a
 * chosen depth layer. GraphicSet stores the card and fetches its picture: directly from
 * CardImageList in battle scenes, otherwise through ResourceLoader, with small-image loads started
 * from Update and capped by a counter shared by all instances. Every load result and every state
 * change (score offset, front/back, score mode) goes through SetCardParts, which redraws labels,
 * colours and visibility from the stored card. Awake records each widget's depth so SetDepth can
 * shift them all by a fixed offset.
 */
using UnityEngine;

public class CardPrefab2 : MonoBehaviour {

    public enum ScoreMode {
        Normal,
        Money,
        Crystal,
    }

    /// <summary>
    /// Records the inspector depths as bases before any shift, hides the labels until a card is
    /// drawn, and starts without a front sprite.
    /// </summary>
    void Awake() {
        image.sprite2D = null;
        imageDepth = image.depth;
        if(score) scoreDepth = score.depth;
        if(cost) costDepth = cost.depth;
        if(chain) chainDepth = chain.depth;
        if(costSeal) costSealDepth = costSeal.depth;
        if(dispSeal) dispSealDepth = dispSeal.depth;
        if(backImage) backImageDepth = backImage.depth;
        
        if(score) score.enabled = false;
        if(cost) cost.enabled = false;
        
        // The field starts as Base, and SetDepth returns early when the mode is unchanged, so
        // without this line the BaseDepth call below would not shift any depth.
        depthMode = DepthMode.Hover;      //なぜか強制的に設定しないとText表裏がおかしい
        BaseDepth();
        
        DispChainIcon(false);
        DispCostSealIcon(false);
    }
    
    public void DispChainIcon(bool flag)
    {
        if(chain){
            chain.gameObject.SetActive(flag);
        }
    }
    public void DispCostSealIcon(bool flag)
    {
        if(costSeal){
            costSeal.gameObject.SetActive(flag);
        }
    }
    public void DispNoSelectSealIcon(bool flag)
    {
        if(dispSeal){
            dispSeal.gameObject.SetActive(flag);
        }
    }
    
    
    /// <summary>
    /// Offsets added to every recorded widget depth; for an image at depth 3, None gives 3, Base
    /// 103 and Hover 5003.
    /// </summary>
    private const int NONE_DEPTH = 0;
    private const int BASE_DEPTH = 100;
    private const int HOVER_DEPTH = 5000;
    private enum DepthMode {
        None,
        Base,
        Hover,
    }

    private ScoreMode scoreMode = ScoreMode.Normal;

    /// <summary>
    /// Normal score mode compares addScore with extraBaseScore to choose between these plain, up
    /// and down colour pairs.
    /// </summary>
    public UnityEngine.Color ScoreColor;                         //! 振り幅ゼロのときの色
    public UnityEngine.Color ScoreOutlineColor;                  //! 振り幅ゼロのときの縁取り
    public UnityEngine.Color ScoreUpColor;                       //! 振り幅がプラスのときの色
    public UnityEngine.Color ScoreUpOutlineColor;                //! 振り幅がプラスのときの縁取り
    public UnityEngine.Color ScoreDownColor;                     //! 振り幅がマイナスのときの色
    public UnityEngine.Color ScoreDownOutlineColor;              //! 振り幅がマイナスのときの縁取り
    
    public Kotodama.Card card;                                   //! カード情報
    
    /// <summary>
    /// Offset added to the card's own score in Normal mode.
    /// </summary>
    private int addScore;
    /// <summary>
    /// Reference offset: addScore equal to it uses the plain colours, above it the up colours,
    /// below it the down colours.
    /// </summary>
    private int extraBaseScore;

    public UI2DSprite image;
    public UILabel score;
    public UILabel cost;
    public UISprite chain;
    public UISprite costSeal;
    public UISprite dispSeal;
    public UISprite backImage;

    public bool LargeImage;                                 //! オブジェクト大きめのテクスチャ表示がONになる

    private int imageDepth;
    private int scoreDepth;
    private int costDepth;
    private int chainDepth;
    private int costSealDepth;
    private int dispSealDepth;
    private int backImageDepth;

    /// <summary>
    /// Static, so it forces the cost label's object active on every card instance.
    /// </summary>
    [HideInInspector] public static bool debugCostLabelDisp;                     //! デバッグ用Cost表示フラグ

    /// <summary>
    /// Remembered face passed to SetCardParts whenever a load finishes or the score changes.
    /// </summary>
    [HideInInspector] public bool isFront = true;
    
    private DepthMode depthMode = DepthMode.Base;


    #region set

    /// <summary>
    /// スコアを通常時/金額/クリスタに切り替えます
    /// </summary>
    /// <param name="mode">スコア描画を「通常/金額/クリスタ」のどれにするか</param>
    public void SetScoreMode( ScoreMode mode ) {
        // Takes effect only at the next SetCardParts call, such as from AddScore, Front or Back.
        scoreMode = mode;
    }
    
    
    /// <summary>
    /// Static count of small-image loads in flight across all CardPrefab2 objects.
    /// </summary>
    private static int ImageLoadcount = 0;
    private const int IMAGE_LOAD_STOCK = 1;

    /// <summary>
    /// Set by GraphicSet outside battle scenes; Update starts the load once the shared counter
    /// allows it.
    /// </summary>
    private bool LoadStartTrg;

    /// <summary>
    /// カードの情報をセットします
    /// </summary>
    /// <param name="cd">設定するカード情報を含んだ、i_Card</param>
    public void GraphicSet(Kotodama.Card cd) {
        // A null card leaves the previous card and image unchanged.
        if(cd == null){
            return;
        }
        SetCard(cd);
        if(SingletonMonoBehaviour<GameMain>.instance.SceneCheck(GameScene.battle2) 
        || SingletonMonoBehaviour<GameMain>.instance.SceneCheck(GameScene.battle_title)){
            //バトルシーンではロード不要。アセットから取得する
            image.sprite2D = SingletonMonoBehaviour<CardImageList>.instance.GetCardSprite(cd);
            SetCardParts(isFront);
        } else {
            // Large-image loads skip the shared counter and begin at once.
            if(LargeImage){
                //大きい画像
                SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(card.CardLsizeFileName, LoadFinishDelegateLarge, gameObject, CacheLevel.Normal);
            } else {
                LoadStartTrg = true;
            }
        }
    }
    
    private void Update(){
        if(LoadStartTrg){
            // With IMAGE_LOAD_STOCK at 1, a load starts when the counter is 0 or 1, so at most two
            // small loads run together and a third card waits for a later frame.
            if(ImageLoadcount > IMAGE_LOAD_STOCK){
                //今ロード中なら次のカードは待つ
               return;
            }
            LoadStartTrg = false;
            
            ImageLoadcount++;
            SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(card.CardFileName, LoadFinishDelegate, gameObject, CacheLevel.Negligible);    
        }
    }

    
    /// <summary>
    /// Decrements before the checks so that a load finishing for a destroyed card or missing
    /// texture still frees its slot.
    /// </summary>
    public void LoadFinishDelegate(GameObject obj, ResourceData resData) {
        ImageLoadcount--;
        // Unity's overloaded bool check treats a destroyed component or object as false, so late
        // callbacks end here.
        if(!this || !resData.obj || !obj){
            return;
        }
        var tex = resData.obj as Texture2D;
        // Takes a fixed 122x170 region from the texture's bottom-left corner with a pivot of
        // (0,0).
        image.sprite2D = Sprite.Create(tex, new Rect(0, 0, 122, 170), new Vector2(0, 0));
        SetCardParts(isFront);
    }
    public void LoadFinishDelegateLarge(GameObject obj, ResourceData resData) {
        if(!this || !resData.obj || !obj){
            return;
        }
        var tex = resData.obj as Texture2D;
        // Same as the small loader but with a region three times larger on each side, and no
        // counter to release.
        image.sprite2D = Sprite.Create(tex, new Rect(0, 0, 366, 510), new Vector2(0, 0));
        SetCardParts(isFront);
    }

    /// <summary>
    /// カードの情報をセットします(画像はリバース)
    /// </summary>
    public void GraphicSetReverce() {
        // Draws the back without touching isFront, so a later load or AddScore redraws whichever
        // face isFront holds.
        SetCardParts(false);
    }


    /// <summary>
    /// リバースじゃない時はカードの裏も見えるようにする
    /// </summary>
    private void SetCardParts(bool disp_flag) {
        var scd =  this.card;

        // The front only shows once a sprite exists, so a card whose image is still loading shows
        // its back.
        if(disp_flag && image.sprite2D != null){
            image.gameObject.SetActive(true);
            if(backImage) backImage.gameObject.SetActive(false);
        } else {
            image.gameObject.SetActive(false);
            if(backImage) backImage.gameObject.SetActive(true);
        }
        
        if(score) {
            // Resets any gray tint from an earlier zero-amount draw before this one.
            if(image) image.color = Color.white;
            
            if(scoreMode == ScoreMode.Normal) {
                // For example, Score 50 with addScore 10 and extraBaseScore 5 shows "60" in the up
                // colours; with addScore 0 it shows "50" in the down colours.
                score.text = (scd.Score + addScore).ToString();
                if(addScore == extraBaseScore) {
                    score.color = ScoreColor;
                    score.effectColor = ScoreOutlineColor;
                } else if(addScore > extraBaseScore) {
                    score.color = ScoreUpColor;
                    score.effectColor = ScoreUpOutlineColor;
                } else {
                    score.color = ScoreDownColor;
                    score.effectColor = ScoreDownOutlineColor;
                }
            } else {
                int amount = 0;
                if(scoreMode == ScoreMode.Money) {
                    amount = scd.Price;
                } else if(scoreMode == ScoreMode.Crystal) {
                    amount = scd.ToCrystal;
                }
                // Money and Crystal modes ignore addScore and show a count such as "x3"; a
                // ScoreMode outside these two would show "x0".
                score.text = "x" + amount.ToString();
                // A zero amount grays the card image.
                if(amount == 0 && image) {
                    image.color = Color.gray;
                }
            }
        }   
        if(cost) cost.text = scd.Cost.ToString();
        
        // Labels are drawn even when hidden, so flipping to the front shows current values.
        if(score) score.enabled = disp_flag;
        if(cost) cost.enabled = disp_flag;

        if(costSeal) costSeal.enabled = disp_flag;
        
        if(dispSeal) dispSeal.enabled = disp_flag;
        
        // Runs after the enable lines, and activates the label's object, not its enabled flag.
        if(this.cost && debugCostLabelDisp){
            this.cost.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// カード情報を設定する
    /// </summary>
    public void SetCard(Kotodama.Card cd){
        if (cd == null) return;

        card = cd;
    }

    /// <summary>
    /// カードの情報を取得する
    /// </summary>
    /// <returns>設定したカード情報を含んだ、i_Card</returns>
    public Kotodama.Card GetCard() {
        return card ; 
    }

    /// <summary>
    /// スコアに補正分を足した状態で表示します
    /// </summary>
    /// <param name="param">補正っ値</param>
    public void AddScore(int param, int extra_base_score) {
        // Both values are kept and the card is redrawn on its current face at once.
        addScore = param;
        extraBaseScore = extra_base_score;
        SetCardParts(isFront);
    }

    /// <summary>
    /// スコアに足された補正値を取得する
    /// </summary>
    /// <returns>スコアに足された補正値</returns>
    public int GetAddScore { get { return addScore; } }

    /// <summary>
    /// ベーススコアに足された補正値を取得する
    /// </summary>
    /// <returns>ベーススコアに足された補正値</returns>
    public int GetExtraBaseScore { get { return extraBaseScore; } }

    #endregion


    #region rotate & depth

    public void Front() {
        isFront = true;
        SetCardParts(isFront);
    }
    public void Back() {
        isFront = false;
        SetCardParts(isFront);
    }

    public void Set180Rotate() {
        // Sets an absolute rotation that replaces any earlier one.
        transform.localRotation = Quaternion.Euler( new Vector3(0,0,180) );
    }

    public void ClearRotate() {
        transform.localRotation = Quaternion.Euler( Vector3.zero );
    }

    public void HoverDepth() {
        SetDepth(DepthMode.Hover);
    }

    public void BaseDepth() {
        SetDepth(DepthMode.Base);
    }

    public void NoneDepth() {
        SetDepth(DepthMode.None);
    }

    private void SetDepth(DepthMode depth_mode) {
        // Repeating the current mode does nothing, which is why Awake first sets a different mode.
        if(depthMode == depth_mode) return;

        int add = 0;

        if(depth_mode == DepthMode.Base) add = BASE_DEPTH;
        if(depth_mode == DepthMode.Hover) add = HOVER_DEPTH;

        // Each depth is rebuilt from its recorded base, so switching modes never accumulates
        // offsets.
        image.depth = imageDepth + add;
        if(this.score) score.depth = scoreDepth + add;
        if(this.cost) cost.depth = costDepth + add;
        if(this.chain) chain.depth = chainDepth + add;
        if(this.costSeal) costSeal.depth = costSealDepth + add;
        if(this.dispSeal) dispSeal.depth = dispSealDepth + add;
        if(this.backImage) backImage.depth = backImageDepth + add; 

        depthMode = depth_mode;
    }

    #endregion

}
