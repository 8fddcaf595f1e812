using System.Collections;
using UnityEngine;

namespace TelraTia.Extensions
{
	/// <summary>
	/// Script helpers.
	/// </summary>
	public static class MonoBehaviourExtensions
	{
		#region Public Methods
		/// <summary>
		/// Starts the routine as a coroutine of the script that can be stopped (see StoppableCoroutine).
		/// </summary>
		public static StoppableCoroutine StartStoppableCoroutine(this MonoBehaviour behaviour, IEnumerator routine, bool isNested = false)
		{
			StoppableCoroutine coroutine = new StoppableCoroutine();
			behaviour.StartCoroutine(coroutine.Run(routine, isNested));
			return coroutine;
		}
		#endregion
	}
}
