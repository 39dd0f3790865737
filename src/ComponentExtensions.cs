/*
 * Returns the GameObjects of every descendant transform below a component, leaving out the
 * component's own object.
 */
using System.Linq;
using UnityEngine;

public static class ComponentExtensions
{
    public static GameObject[] GetChildren(this Component self, bool includeInactive = false)
    {
        return self.GetComponentsInChildren<Transform>(includeInactive)
            .Where(c => c != self.transform)
            .Select(c => c.gameObject)
            .ToArray();
    }
}
