/*
 * Defines the schoolyard state IDs as a TypeSafeEnum. The implicit operator turns a string into an
 * eSchoolYardStateId through ImplicitOperator, and the static fields are the values that states
 * return and views pass to SetCurrentState.
 */
using UnityEngine;

public class eSchoolYardStateId : TypeSafeEnum 
{
	public static implicit operator eSchoolYardStateId(string value)
    {
        return ImplicitOperator(value) as eSchoolYardStateId;
    }
	
	public static readonly eSchoolYardStateId ENTER_STATE = new eSchoolYardStateId();
	public static readonly eSchoolYardStateId INTRO_STATE = new eSchoolYardStateId();
	public static readonly eSchoolYardStateId ENTERSCHOOL_STATE = new eSchoolYardStateId();
	public static readonly eSchoolYardStateId LUNCHBOXOPENING_STATE = new eSchoolYardStateId();
	public static readonly eSchoolYardStateId EATING_STATE = new eSchoolYardStateId();
	public static readonly eSchoolYardStateId DAYNIGHTCYCLE_STATE = new eSchoolYardStateId();
}
