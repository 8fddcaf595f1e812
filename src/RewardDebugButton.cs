using UnityEngine;

public class RewardDebugButton : MonoBehaviour
{
	/* So far there is no use for this script. It is just here to be on a game object
     * in order to be easily detected while testing the rewards. */

}
