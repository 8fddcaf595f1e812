using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// An enumeration of strings: a subclass declares its values as static readonly fields of its own type, and each
/// value is the name of its field (eCafeteriaStateId.ENTER_STATE is "ENTER_STATE"). A value converts to its string
/// implicitly, and a string back to the value of that name through ImplicitOperator.
/// </summary>
public class TypeSafeEnum
{
	#region Fields
	private string m_Value;
	#endregion

	#region Operators
	public static implicit operator string(TypeSafeEnum value)
	{
		return value == null ? null : value.ToString();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// The name of the field that holds this value.
	/// </summary>
	public override string ToString()
	{
		if (m_Value == null)
		{
			NameValues(GetType());
		}
		return m_Value;
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// The value of the name among the subclasses' fields; null when no subclass declares it.
	/// </summary>
	protected static TypeSafeEnum ImplicitOperator(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return null;
		}
		foreach (Type type in typeof(TypeSafeEnum).Assembly.GetTypes())
		{
			if (type.IsSubclassOf(typeof(TypeSafeEnum)))
			{
				FieldInfo field = type.GetField(value, BindingFlags.Public | BindingFlags.Static);
				if (field != null && field.FieldType == type)
				{
					return field.GetValue(null) as TypeSafeEnum;
				}
			}
		}
		return null;
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Gives each static field of the type its own name as value.
	/// </summary>
	private static void NameValues(Type type)
	{
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			TypeSafeEnum value = field.GetValue(null) as TypeSafeEnum;
			if (value != null)
			{
				value.m_Value = field.Name;
			}
		}
	}
	#endregion
}
