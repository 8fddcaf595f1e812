/*
 * Property attribute with the same shape as ConditionalHide: it holds a source field name and a
 * flag, true unless the two-argument constructor passes false, for an inspector drawer to read on
 * fields, classes, structs or properties.
 */
using System;
using UnityEngine;                      // Required when using Property Attributes and Monobehaviours

[AttributeUsage(AttributeTargets.Field |
				AttributeTargets.Class |
				AttributeTargets.Struct |
				AttributeTargets.Property,
				Inherited = true)]

public class ConditionalShow : PropertyAttribute
{
	public string m_ConditionalSourceField = String.Empty;
	public bool m_HideInInspector = true;

	public ConditionalShow(string conditionSourceField)
	{
		this.m_ConditionalSourceField = conditionSourceField;
		this.m_HideInInspector = true;
	}

	public ConditionalShow(string conditionSourceField, bool hideInInspector)
	{
		this.m_ConditionalSourceField = conditionSourceField;
		this.m_HideInInspector = hideInInspector;
	}
}
