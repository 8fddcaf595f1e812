using System.Collections.Generic;

namespace TelraTia.DesignPattern
{
	/// <summary>
	/// Registers an observer with every subject of a list, as observers do with the subjects a scene gives them.
	/// </summary>
	public static class SubjectListExtensions
	{
		#region Public Methods
		/// <summary>
		/// Registers the observer with each subject of the list, or takes it off them.
		/// </summary>
		public static void SetObserver(this List<Subject> subjects, IObserver observer, bool register)
		{
			foreach (Subject subject in subjects)
			{
				if (subject == null)
				{
					continue;
				}
				if (register)
				{
					subject.RegisterObserver(observer);
				}
				else
				{
					subject.UnregisterObserver(observer);
				}
			}
		}
		#endregion
	}
}
