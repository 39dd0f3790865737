/*
 * Shows one tutorial banner entry as either a text label or an asynchronously loaded image, chosen
 * by whether the text holds the image marker.
 */
using UnityEngine;
using Kotodama;

public class TutorialBannerItem : MonoBehaviour
{
	public UITexture uiTxture;
	public UiLabelTextId uiLabel;

	public void SetItem( string str, int text_id, int no ){
		// An empty string means the text is read from column no of row text_id.
		if( str.CompareTo( string.Empty ) == 0 ){
			str = SingletonMonoBehaviour<AllCsvList>.instance.GetText(text_id,no);
		}
		if( str.Contains("@image@") ){
			SetTexture( KotodamaCommon.TutorialImageName( text_id, no ) );
		}else{
			SetText( str );
		}
	}
	private void SetText( string str ){
		uiLabel.gameObject.SetActive( true );
		uiTxture.gameObject.SetActive( false );
		uiLabel.SetLabelText( str );
	}
	private void SetTexture( string filename ){
		uiLabel.gameObject.SetActive( false );
		uiTxture.gameObject.SetActive( true );
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync( filename, TextureLoadDelegate, CacheLevel.Normal );
	}
	private void TextureLoadDelegate(ResourceData res){
		// Skips a load that finishes after this component is destroyed, and keeps the old texture
		// when nothing was loaded.
		if( res.obj == null || !this ){
			return;
		}

		uiTxture.mainTexture = res.obj as Texture;
	}
}
