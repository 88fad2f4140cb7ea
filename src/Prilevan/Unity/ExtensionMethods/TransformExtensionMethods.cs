using UnityEngine;
using System;

namespace Prilevan.Unity.ExtensionMethods
{
    public static class TransformExtensionMethods 
	{
		/// <summary>
		/// Call the action on all transform and children
		/// </summary>
		/// <example>
		/// transform.ActRecursivelyOnChildren(t => Debug.Log("On with it "+t.name));
		/// </example>		
		public static void ActRecursivelyOnChildren(this Transform transform, Action<Transform> action)
		{
			// Visits this transform first, then its subtree depth first.
			action(transform);
			for(int i = 0; i < transform.childCount; i++)
			{
				ActRecursivelyOnChildren(transform.GetChild(i), action);
			}
		}	

		/// <summary>
		/// Find the first transform that match the predicate, among this transform and its parents
		/// </summary>
		/// <example>
		/// Transform body = transform.FindParent(t => t.rigidbody != null);
		/// </example>
		public static Transform FindParent(this Transform transform, Predicate<Transform> predicate)
		{
			// Tests this transform before its parents; null when none matches up to the root.
			if (predicate(transform))
			{
				return transform;
			}
			if (transform.parent != null)
			{
				return transform.parent.FindParent(predicate);
			}
			return null;
		}
    }
}
