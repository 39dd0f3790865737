/*
 * Raises the NGUI UIRoot's manual height on screens taller than the designed width-to-height
 * ratio, so the designed width still fits.
 */
using UnityEngine;

/// <summary>
/// UIのスケールもろもろ
/// </summary>
[ExecuteInEditMode]
public class UIRootScale : MonoBehaviour {
	private UIRoot _ui_root;

	public int manualWidth = 640;
	public int manualHeight = 960;

    public float ratio
    {
        get
        {
            if (!_ui_root)
            {
                return 1f;
            }
            // Screen pixels per UI unit vertically; it reads 1 before Awake has found a UIRoot.
            return (float)Screen.height / (float)_ui_root.manualHeight;
        }
    }


	void Awake() {
		_ui_root = GetComponent<UIRoot> ();

		if (!_ui_root || manualWidth <= 0 || manualHeight <= 0)
			return;
        //横幅ベースでのマニュアルハイトを常に固定する
		//横幅基準比率
		//全体画面Height Weight　/　設定画面Height＆Weight
        //990*2436  640*960


        //比を持つ
        int base_height = manualHeight;//960;
        // Example: a 1080×2340 screen with a 640×960 design gives (2340·640)/(1080·960) ≈ 1.444,
        // so the height becomes 1386; screens no taller than 2:3 keep 960.
        float wh_ratio = (((float)Screen.height * manualWidth) / ((float)Screen.width * manualHeight));
        if (wh_ratio > 1f) {
            base_height = (int)((float)base_height * wh_ratio);
        }
        if (_ui_root.manualHeight != base_height) {
            _ui_root.manualHeight = base_height;
        }



	}
}
