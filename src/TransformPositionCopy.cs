/*
 * Makes a child transform follow a source transform. Update copies world position and rotation,
 * and localUpdate copies local values. Nothing here calls them, so the caller decides when each
 * runs.
 */
using System;
using UnityEngine;

public class TransformPositionCopy {
	public int Idx;
	public string Name {
		get {
			return tParent.name;
		}
	}
	private Transform tParent;
	public Transform tChild{ private set; get;}

	public bool IsAccParent;
	public TransformPositionCopy(Transform p,Transform c,int index=0){
		tParent = p;
		tChild = c;
		Idx = index;
		// Parents whose name contains "ACC_" get an accumulated scale in Update instead of a plain
		// local scale copy.
		IsAccParent = tParent.gameObject.name.Contains ("ACC_");
	}

	public void Update(){
		if (!tParent) {
			UnityEngine.Debug.Log("parent Error");
			return;
		}
		if (!tChild) {
			UnityEngine.Debug.Log("child Error");
			return;
		}

		tChild.position = tParent.position;
		tChild.rotation = tParent.rotation;
		if (IsAccParent) {
			//工房は親御さんの配下化しており名前が被る
			//そのためこの子の親御さんのスケールを流し込む必要がある
			UnityEngine.Vector3 newScl = tParent.localScale;
			// Multiplies local scales up the ancestor chain, including the first ancestor named
			// "root". Example: ACC_ scale 2, bone 1.5, root 1 gives 3. A missing "root" ancestor
			// makes nextParent null and throws.
			UnityEngine.Transform nextParent = tParent;
			while(true){
				nextParent = nextParent.parent;
				UnityEngine.Vector3 nextScl = nextParent.localScale;
				newScl.Scale(nextScl);
				if((nextParent.gameObject.name.CompareTo("root") == 0)){
					break;
				}
			}
			tChild.localScale = newScl;
		} else {
			tChild.localScale = tParent.localScale;
		}
	}
	public void localUpdate(){
		if (!tParent) {
			UnityEngine.Debug.Log("parent Error");
			return;
		}
		if (!tChild) {
			UnityEngine.Debug.Log("child Error");
			return;
		}

		tChild.localPosition = tParent.localPosition;
		tChild.localRotation = tParent.localRotation;
		tChild.localScale = tParent.localScale;
	}
};
