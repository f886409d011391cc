/*
 * Extension helper that checks whether a component is an instance of a type parameter.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace DG.Tweening
{

	/// <summary>
	/// Additional utilities for DOTweenAnimation
	/// </summary>
	public static class DOTweenAnimationExtensions
	{
		/// <summary>
		/// Returns false for a null component, because the is test fails on null.
		/// </summary>
		public static bool IsSameOrSubclassOf<T>(this Component t) { return t is T; }
	}
}
