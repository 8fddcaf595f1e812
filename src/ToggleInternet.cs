/*
 * Shows its GameObject only while the internet is reachable: Awake registers a reachability
 * callback and applies the current state, and the stored delegate is unregistered on destroy if an
 * instance still exists.
 */
using UnityEngine;

public class ToggleInternet : MonoBehaviour {

	private LandanoInternetReachability.OnReacheabiltyChanged			m_InternetReachabilityCallback;


	void Awake () {
		m_InternetReachabilityCallback = new LandanoInternetReachability.OnReacheabiltyChanged( OnInternetStatusChanged );
		LandanoInternetReachability.Instance.RegisterCallback( m_InternetReachabilityCallback );
		    
		gameObject.SetActive(LandanoInternetReachability.Instance.IsInternetReachable);
	}
    
	void OnDestroy () {
		if( m_InternetReachabilityCallback != null && !LandanoInternetReachability.IsInstanceNull ) {
			LandanoInternetReachability.Instance.UnRegisterCallback( m_InternetReachabilityCallback );
		}
	}

    private void OnInternetStatusChanged( bool isReachable ) {               
		gameObject.SetActive(isReachable);
	}

}
