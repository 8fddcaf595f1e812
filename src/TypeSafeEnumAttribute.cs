using System;
using UnityEngine;

/// <summary>
/// Marks a string field whose value is one of a TypeSafeEnum's: the editor offers that enumeration's names.
/// </summary>
public class TypeSafeEnumAttribute : PropertyAttribute
{
	#region Fields
	/// <summary>
	/// The TypeSafeEnum subclass whose names the field takes.
	/// </summary>
	private Type m_EnumType;
	#endregion

	#region Constructor
	public TypeSafeEnumAttribute(Type enumType)
	{
		m_EnumType = enumType;
	}
	#endregion
}
