using UnityEngine;

/// <summary>
/// Lookups on the UI hierarchy.
/// </summary>
public static class TransformExtensions
{
    /// <summary>
    /// The first descendant (children first, then their children, depth first, hidden ones
    /// included) whose name is nameChild, or null when there is none.
    /// </summary>
    public static Transform FindInChildren(this Transform parent, string nameChild)
    {
        foreach (Transform child in parent)
        {
            if (child.name == nameChild)
            {
                return child;
            }
            var found = child.FindInChildren(nameChild);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
