/*
 * Types a character's sample text into Label one character at a time, at a pace taken from the
 * text-speed option. SetTextMessage restarts the text after a startTimer delay, and Update then
 * reveals timer / oneDispFrame characters. EndText shows the whole text and keeps it shown.
 */
using UnityEngine;
using Kotodama;

public class OptionTestMessage : MonoBehaviour
{
    public UiLabelTextId labelText;
    public float startTimer;
    public float timer;

    public string BaseText = string.Empty;
    public string DispText = string.Empty;

    public UILabel Label { get; set; }


    public float oneDispFrame;
    bool isTextPlaying
    {
        get { return (BaseText.CompareTo(DispText) != 0); }
    }

    bool isActive { get; set; }
    public bool EndWait { get; private set; }
    bool SetFrame { get; set; }

    public m_GeneralSetting mGeneral { get { return KotodamaDataManager.m_general; } }

    void Awake()
    {
        // Seconds per character: speed 50 gives 0.05, and 100 or more gives 0 or less, which
        // Update treats as instant.
        oneDispFrame = (100f - SingletonMonoBehaviour<GameMain>.instance.option.TextSpeed) / 1000;
    }

    /// <summary>
    /// キャラクターに応じたテストテキストを表示する
    /// </summary>
    /// <param name="_charaNo">Chara no.</param>
    public void SetTextMessage(int _charaNo)
    {
        isActive = true;
        SetFrame = true;
        labelText.SetTextId(mGeneral.testTextId);
        labelText.SetTextNo(_charaNo);
        BaseText = labelText.GetTextString();
        DispText = "";
        SetLabelText();
        // A negative timer delays the first character by startTimer seconds.
        timer = -startTimer;
        EndWait = false;
    }

    void SetLabelText()
    {
        if (Label)
        {
            Label.text = DispText;
        }
    }

    public void SetTextSpeed(int _textSp)
    {
        oneDispFrame = (100f - _textSp) / 1000;
    }

    public void EndText()
    {
        DispText = BaseText;
        SetLabelText();
        SetFrame = false;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        #region テキスト表示速度0で全てのテキストを表示させる。
        if (oneDispFrame <= 0)
        {
            EndText();
        }
        #endregion

        timer += Time.deltaTime;
        if (timer < 0) return;
        // After EndText, the timer is pinned past the end so the full text stays shown.
        if (!SetFrame)
            timer = (BaseText.Length + 1) * oneDispFrame;

        // For example, oneDispFrame 0.05 with timer 0.26 shows 5 characters.
        int dispNum = (int)(timer / oneDispFrame);
        if (BaseText.Length <= dispNum)
        {
            EndText();
        }
        else if (dispNum > 0)
        {
            DispText = BaseText.Substring(0, dispNum);
        }
        SetLabelText();
    }
}
