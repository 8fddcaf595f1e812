/*
 * Declares the named inactivity timer values as a type-safe enum that strings convert to
 * implicitly.
 */
using UnityEngine;

public class InactivityTimerName : TypeSafeEnum
{
	public static readonly InactivityTimerName PULSING_HINT1 = new InactivityTimerName();

	public static implicit operator InactivityTimerName(string value) { return TypeSafeEnum.ImplicitOperator(value) as InactivityTimerName; }
};
