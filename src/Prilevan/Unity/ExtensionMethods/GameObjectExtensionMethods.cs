using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace Prilevan.Unity.ExtensionMethods
{
    public static class GameObjectExtensionMethods 
	{
		/// <summary>
		/// Call the action on gameObject and all its children
		/// </summary>
		/// <example>
		/// gameObject.ActRecursively(o => Debug.Log("Hello "+o.name));
		/// </example>		
		public static void ActRecursively(this GameObject gameObject, Action<GameObject> action)
		{
			// Visits the parent first, then children in depth order.
			action(gameObject);
			for(int i = 0; i < gameObject.transform.childCount; i++)
			{
				ActRecursively(gameObject.transform.GetChild(i).gameObject, action);
			}
		}
		
		/// <summary>
		/// Return the components that match the predicate
		/// </summary>
		/// <example>
		/// var renderer = gameObject.GetComponents<Renderer>(r => renderer.enabled)
		/// </example>
		public static T[] GetComponents<T>(this GameObject gameObject, Predicate<T> predicate) where T : Component
		{
			T[] components = gameObject.GetComponents<T>();
			return Array.FindAll(components,predicate);
		}
		
		/// <summary>
		/// get components of a certain interface
		/// </summary>
		/// <example>
		/// IClickable[] clickables = gameObject.GetComponentsWithInterface<IClickable>(c => c.isClickable)
		/// </example>
		public static T[] GetComponentsWithInterface<T>(this GameObject gameObject, Predicate<T> predicate)
		{
			// GetComponents(Type) finds components implementing interface T where the generic
			// overload needs a Component type.
			T[] components = ConvertToArray<T>(gameObject.GetComponents(typeof(T)));
			return Array.FindAll(components,predicate);
		}
		
		private static T[] ConvertToArray<T>(IList list)
		{
			T[] baseArray = new T[list.Count];
			list.CopyTo(baseArray, 0);
			return baseArray;
		}
		
		/// <summary>
		/// Compute the AABB of a gameObject with all its renderable children
		/// </summary>
		public static Bounds ComputeRenderingAABB(this GameObject gameObject)
		{
			// With no renderer anywhere, the empty Bounds is centred at the origin with zero size.
			Bounds bounds = new Bounds();
			bool boundsFound = false;
			gameObject.transform.ActRecursivelyOnChildren(
				transform => {
					if(transform.renderer != null)
					{
						// The first renderer seeds the box; starting from the default Bounds would
						// drag the origin in.
						if (!boundsFound)
						{
							boundsFound = true;
							bounds = transform.renderer.bounds;
						}
						else
						{
							bounds.Encapsulate(transform.renderer.bounds);
						};
					}
			} );
			return bounds;
		}
    }
}
