/*
 * Hangs a costume's extra bones on the body skeleton by matching names. SetParentObject must run
 * first to build the body's name-to-bone map. AttachChildObject then moves matching costume bones
 * through KotodamaModelCopyObj and records them per costume, so DropChild can undo them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 衣装モデルを素体の骨格に付ける。衣装の骨のうち素体にないもの（揺れもの等）を、素体の同名の親の骨の下へ移す
/// </summary>
public class KotodamaModelEx : MonoBehaviour
{
	/// <summary>
	/// Body bones by name; with duplicate names the last one found wins.
	/// </summary>
	Dictionary<string, Transform> parentBoneDict = new Dictionary<string, Transform>();
	Dictionary<GameObject, List<KotodamaModelCopyObj>> childBoneDict = new Dictionary<GameObject, List<KotodamaModelCopyObj>>();

	/// <param name="include_inactive">非表示の骨も付け先にする</param>
	public void SetParentObject(GameObject parent_obj, bool include_inactive)
	{
		parentBoneDict.Clear();
		foreach (Transform t in parent_obj.GetComponentsInChildren<Transform>(include_inactive)) parentBoneDict[t.name] = t;
	}

	/// <param name="all_bone">true:移せる骨を全て移す（体に沿う衣装） false:最初の1本だけ（1か所に付く小物）</param>
	public void AttachChildObject(GameObject child_obj, bool all_bone)
	{
		List<KotodamaModelCopyObj> list = new List<KotodamaModelCopyObj>();
		foreach (Transform t in child_obj.GetComponentsInChildren<Transform>(true)) {
			// Skips the costume root, bones the body already has, and bones whose parent name the
			// body lacks. What remains hangs off a body bone but is not one itself.
			if (t.parent == null || parentBoneDict.ContainsKey(t.name) || !parentBoneDict.ContainsKey(t.parent.name)) continue;
			KotodamaModelCopyObj copy_obj = t.gameObject.AddComponent<KotodamaModelCopyObj>();
			copy_obj.Init(t);
			copy_obj.SetFamiliy(parentBoneDict[copy_obj.parentName]);
			list.Add(copy_obj);
			if (!all_bone) break;
		}
		// Keyed by costume object, so attaching the same object again overwrites its entry.
		childBoneDict[child_obj] = list;
	}

	/// <summary>
	/// 移した骨を衣装モデルへ戻す（衣装と一緒に消えるように）
	/// </summary>
	public void DropChild(GameObject child_obj)
	{
		List<KotodamaModelCopyObj> list;
		if (!childBoneDict.TryGetValue(child_obj, out list)) return;
		foreach (KotodamaModelCopyObj copy_obj in list) copy_obj.ClearWork(child_obj);
		childBoneDict.Remove(child_obj);
	}

	public void ResetParentObject()
	{
		parentBoneDict.Clear();
		// Only the maps are cleared; moved bones stay where they are, so call DropChild first to
		// move them back.
		childBoneDict.Clear();
	}
}
