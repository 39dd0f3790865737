/*
 * Stores a source transform's name, parent name and local position, rotation and scale in Init.
 * SetFamiliy later reparents this object and reapplies those saved local values. anOrphan is true
 * only between Init and SetFamiliy.
 */
using UnityEngine;

public class KotodamaModelCopyObj : MonoBehaviour {

	public string myName{
		set{
			gameObject.name = value;
		}
		get{
			return gameObject.name;
		}
	}

	public string parentName;
	public bool anOrphan;

	private Vector3 lpos;
	private Quaternion lrot;
	private Vector3 lscl;

	public void Init(Transform base_trf){

		myName = base_trf.gameObject.name;
		parentName = base_trf.parent.gameObject.name;
		SaveLocalPos (base_trf);
		anOrphan = true;
	}

	public void SetFamiliy(Transform new_parent){
		transform.parent = new_parent;
		anOrphan = false;
		LoadLocalPos ();
	}

	public void SaveLocalPos(Transform t){
		lpos = t.localPosition;
		lrot = t.localRotation;
		lscl = t.localScale;
	}
	public void LoadLocalPos(){
		transform.localPosition = lpos;
		transform.localRotation = lrot;
		transform.localScale = lscl;
	}

	/// <summary>
	/// Reparents without calling LoadLocalPos, so the saved local transform is not reapplied.
	/// </summary>
	public void ClearWork(GameObject base_gameobj){
		Debug.Log("ClearWork:"+base_gameobj.name);
		transform.parent = base_gameobj.transform;
	}
}
