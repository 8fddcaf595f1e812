/*
 * Relays OnEvent calls to observers, passing null as data.
 */
using UnityEngine;

public class AnimationEventListener : Subject {

	private void OnEvent() {
		NotifyObservers(null);
	}
}
