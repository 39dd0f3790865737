/*
 * Applies one chosen set of shader colours and floats to every material of every object registered
 * through ShaderSettingChild. Start copies the default material's values into slot 0 and applies
 * that slot; Update reapplies the current slot when debug_update is ticked in the inspector or
 * when the child list has changed.
 */
using UnityEngine;
using System.Collections.Generic;//List

public class ShaderSetting : MonoBehaviour
{
	[System.Serializable]
	public struct ShaderSettingInfo{
		public Color HighlightColor;
		public Color ShadowColor;
		public Color RimColor;
		public float RimPower;
		public float OutlineWidth;
		public Color OutlineColor;
	}

	private const string HIGHLIGHT_COLOR_NAME = "_Color";
	private const string SHADOW_COLOR_NAME = "_SColor";
	private const string RIM_COLOR_NAME = "_RimColor";
	private const string RIM_POWER_NAME = "_RimPower";
	private const string OUTLINE_WIDTH_NAME = "_Outline";
	private const string OUTLINE_COLOR_NAME = "_OutlineColor";

	public Material defaultMaterial;
	public List<ShaderSettingInfo> settingList = new List<ShaderSettingInfo>();
	public int selectSettingNo;
	public bool debug_update;

	void Start()
	{
		if( defaultMaterial != null ){
			ShaderSettingInfo ssi = new ShaderSettingInfo();
			ssi.HighlightColor = defaultMaterial.GetColor( HIGHLIGHT_COLOR_NAME );
			ssi.ShadowColor = defaultMaterial.GetColor( SHADOW_COLOR_NAME );
			ssi.RimColor = defaultMaterial.GetColor( RIM_COLOR_NAME );
			ssi.RimPower = defaultMaterial.GetFloat( RIM_POWER_NAME );
			ssi.OutlineWidth = defaultMaterial.GetFloat( OUTLINE_WIDTH_NAME );
			ssi.OutlineColor = defaultMaterial.GetColor( OUTLINE_COLOR_NAME );
			// Slot 0 is overwritten so it always mirrors the default material; the other slots
			// keep their inspector values.
			if( settingList.Count == 0 ){
				settingList.Add( ssi );
			}else{
				settingList[0] = ssi;
			}
			ShaderSettingChange( 0 );
		}
	}

	void Update()
	{
		if( debug_update ){
			debug_update = false;
			ShaderSettingChange( selectSettingNo );
		}
		if( ShaderSettingChild.ListUpdate ){
			// A changed child list is reapplied only while a non-zero slot is selected; the change
			// flag is cleared either way.
			if( selectSettingNo != 0 ){
				ShaderSettingUpdate();
			}
			ShaderSettingChild.ListUpdate = false;
		}
	}

	/// <summary>
	/// An out-of-range index is ignored and leaves the current selection and materials as they are.
	/// </summary>
	public void ShaderSettingChange( int setting_no ){
		if( settingList.Count > setting_no &&
			0 <= setting_no ){
			selectSettingNo = setting_no;
			ShaderSettingUpdate();
		}
	}

	private void ShaderSettingUpdate(){
		ShaderSettingInfo ssi = settingList[selectSettingNo];
		foreach( GameObject shaderObj in ShaderSettingChild.shaderObjectList ){
			// Renderer.materials yields per-renderer material instances, so the assets those
			// renderers share are not edited.
			Material[] mats = shaderObj.GetComponent<Renderer>().materials;
			foreach(Material m in mats){
				m.SetColor( HIGHLIGHT_COLOR_NAME, ssi.HighlightColor );
				m.SetColor( SHADOW_COLOR_NAME, ssi.ShadowColor );
				m.SetColor( RIM_COLOR_NAME, ssi.RimColor );
				m.SetFloat( RIM_POWER_NAME, ssi.RimPower );
				m.SetFloat( OUTLINE_WIDTH_NAME, ssi.OutlineWidth );
				m.SetColor( OUTLINE_COLOR_NAME, ssi.OutlineColor );
			}
		}
	}
}
