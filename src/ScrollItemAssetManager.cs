/*
 * Loads an item's prefab by id from the Resources folder path and returns a new instance, or null
 * if none is found. When the default flag is off, a second loader does the same and also renames
 * the instance.
 */
using UnityEngine;

public class ScrollItemAssetManager : MonoBehaviour
{
	private static ScrollItemAssetManager m_Instance;

	public string m_PrefabPath;

	public bool m_UseDefaultLoadDropItem = true;

	public static ScrollItemAssetManager Instance => m_Instance;
	
	protected virtual void Awake()
	{
		// Each Awake overwrites the shared reference, so the most recently awakened component is
		// the one Instance returns.
		m_Instance = this;
	}

	public virtual GameObject LoadDropItem(string itemId)
	{
		GameObject dropItem = null;
		if (m_UseDefaultLoadDropItem)
		{
			if (m_PrefabPath != string.Empty)
			{
				GameObject gameObject = Resources.Load(m_PrefabPath + "/" + itemId) as GameObject;
				if (gameObject != null)
				{
					dropItem = Object.Instantiate(gameObject);
				}
			}
		}
		else
		{
			// Reached only when m_UseDefaultLoadDropItem is false; loading an item "sword" yields
			// an instance named "sword".
			OnLoadDropItem(itemId, ref dropItem);
		}
		return dropItem;
	}

	public virtual bool IsUnlocked(string itemId)
	{
		bool result = true;
		return result;
	}

	private void OnLoadDropItem(string itemId, ref GameObject dropItem)
	{
		if (!string.IsNullOrEmpty(m_PrefabPath))
		{
			GameObject gameObject = Resources.Load(m_PrefabPath + "/" + itemId) as GameObject;
			if (gameObject != null)
			{
				dropItem = Object.Instantiate(gameObject);
				dropItem.name = itemId;
			}
		}
	}
}
