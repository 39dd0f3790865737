/*
 * Adds GameObject helpers: GetChildren collects all descendant objects except the object itself,
 * and DestroyChildren destroys that set, so it reaches grandchildren too.
 */
using System.Linq;
using UnityEngine;

//!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!
//目安にしてください
//!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!
//使いすぎは危険
public static class GameObjectExtensions
{
    public static GameObject[] GetChildren(this GameObject self, bool includeInactive = false)
    {
        return self.GetComponentsInChildren<Transform>(includeInactive)
            .Where(c => c != self.transform)
            .Select(c => c.gameObject)
            .ToArray();
    }

    // 親を付け替えて位置と大きさを親に合わせる (NguiSupport.SetParent と同じ)
    public static void SetParent(this GameObject self, Transform parent)
    {
        NguiSupport.SetParent(self, parent);
    }

    public static void DestroyChildren(this GameObject self, bool includeInactive = false)
    {
        foreach (var child in self.GetChildren(includeInactive))
        {
            // Object.Destroy is deferred to the end of the frame, so the children still exist for
            // the rest of the current frame.
            Object.Destroy(child);
        }
    }
}
