/*
 * A push-button appliance given its own type so the freeze step can recognize it.
 */
using UnityEngine;

public class Freezer : PushButtonApplianceTool
{

}
