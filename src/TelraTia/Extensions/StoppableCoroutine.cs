using System.Collections;
using System.Collections.Generic;

namespace TelraTia.Extensions
{
	/// <summary>
	/// A coroutine that can be stopped from outside: once stopped, it runs no further than the wait it is in. A nested
	/// one also runs the enumerators that its routine yields itself, so a stop ends them too; otherwise they are left to
	/// the engine and run to their end.
	/// </summary>
	public class StoppableCoroutine
	{
		#region Fields
		private bool m_IsStopped;
		#endregion

		#region Public Methods
		public void Stop()
		{
			m_IsStopped = true;
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// The enumerator that the engine runs for the routine.
		/// </summary>
		internal IEnumerator Run(IEnumerator routine, bool isNested)
		{
			Stack<IEnumerator> routines = new Stack<IEnumerator>();
			routines.Push(routine);
			while (routines.Count > 0 && !m_IsStopped)
			{
				IEnumerator current = routines.Peek();
				if (!current.MoveNext())
				{
					routines.Pop();
				}
				else if (isNested && current.Current is IEnumerator)
				{
					routines.Push((IEnumerator)current.Current);
				}
				else
				{
					yield return current.Current;
				}
			}
		}
		#endregion
	}
}
