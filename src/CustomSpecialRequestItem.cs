/*
 * A special order request item that adds nothing and constructs through the base constructor.
 */
using UnityEngine;

public class CustomSpecialRequestItem : SpecialOrderRequestItem {

	public CustomSpecialRequestItem() : base()
	{

	}
}
