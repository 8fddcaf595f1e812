using System.Collections;
using System.Security;

/// <summary>
/// Queries over a SecurityElement tree read by SecurityParser.
/// </summary>
public static class SecurityElementExtensions
{
	#region Public Methods
	/// <summary>
	/// Every element below this one (children, their children, ...) with the given tag, in document order.
	/// </summary>
	public static ArrayList GetElementsByTagName(this SecurityElement element, string tag)
	{
		ArrayList found = new ArrayList();
		AddElementsByTagName(element, tag, found);
		return found;
	}

	/// <summary>
	/// The next child after the one at index that has the given tag; index is moved onto it. Null when there is none.
	/// </summary>
	public static SecurityElement GetNextElementWithTag(this SecurityElement element, string tag, ref int index)
	{
		if (element.Children != null)
		{
			for (int i = index + 1; i < element.Children.Count; i++)
			{
				SecurityElement child = (SecurityElement)element.Children[i];
				if (child.Tag == tag)
				{
					index = i;
					return child;
				}
			}
		}

		index = element.Children != null ? element.Children.Count : 0;
		return null;
	}

	/// <summary>
	/// Whether the element has every one of the given attributes.
	/// </summary>
	public static bool HasAttributes(this SecurityElement element, params string[] names)
	{
		if (element.Attributes == null)
		{
			return false;
		}

		foreach (string name in names)
		{
			if (!element.Attributes.ContainsKey(name))
			{
				return false;
			}
		}
		return true;
	}
	#endregion

	#region Private Methods
	private static void AddElementsByTagName(SecurityElement element, string tag, ArrayList found)
	{
		if (element.Children == null)
		{
			return;
		}

		foreach (SecurityElement child in element.Children)
		{
			if (child.Tag == tag)
			{
				found.Add(child);
			}
			AddElementsByTagName(child, tag, found);
		}
	}
	#endregion
}
