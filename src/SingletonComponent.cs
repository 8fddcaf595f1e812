using UnityEngine;

/// <summary>
/// A component that exists once: Instance finds it or creates it on a new GameObject that survives scene loads.
/// </summary>
public class SingletonComponent<T> : MonoBehaviour where T : SingletonComponent<T>
{
	#region Fields
	private static T m_Instance;
	#endregion

	#region Properties
	public static T Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject owner = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(owner);
				owner.AddComponent<T>();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		if (m_Instance != null && m_Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		m_Instance = (T)this;
	}

	protected virtual void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}
	#endregion
}
