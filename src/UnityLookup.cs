/*
 * Finds a descendant by exact name with a depth-first search, returning it as a Transform, a
 * GameObject or a component of type T.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UnityLookup 
{
    public static Transform FindChildRecursive(Transform parent, string name)
    {
        int count = parent.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform child = parent.GetChild(i);
            // Each child is tested before its subtree, so the first match in depth-first order
            // wins: a grandchild under the first child beats a direct second child.
            if (child.name == name)
                return child;
            
            if (child.childCount > 0) 
                {
                Transform result = FindChildRecursive(child, name);
                if (null != result) 
                    return result;
            }
        }
        return null;
    }

	public static GameObject FindChildRecursive(GameObject parent, string name) 
    {
        Transform result = FindChildRecursive(parent.transform, name);
        return (null == result) ? null : result.gameObject;
    }

    public static T FindChildRecursive<T>(Transform parent, string name, bool checkChildComponents = false) 
        where T : MonoBehaviour 
    {
        Transform childTransform = FindChildRecursive(parent, name);
        if (childTransform == null) 
            return null;

        // GetComponentInChildren also checks the found object itself before its children.
        return checkChildComponents ? childTransform.GetComponentInChildren<T>() 
            : childTransform.GetComponent<T>();
    }
}
