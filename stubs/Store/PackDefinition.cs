// Stand-in for the billing plug-in's pack catalogue: which items each product unlocks and which products are
// free, read from the data file XML/PackDefinitions (<Packs><Pack name="..." free="true|false"><Item name="..."/>).
using System.Collections.Generic;
using System.Security;
using Mono.Xml;
using UnityEngine;

/// <summary>
/// The store's packs and the items they hold.
/// </summary>
public class PackDefinition
{
	private const string XML_PATH = "XML/PackDefinitions";

	private static PackDefinition m_Instance;
	private Dictionary<string, string> m_PackForItem = new Dictionary<string, string>();
	private HashSet<string> m_FreePacks = new HashSet<string>();

	public static PackDefinition Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new PackDefinition();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Reads the catalogue.
	/// </summary>
	public void Initialize()
	{
		m_PackForItem.Clear();
		m_FreePacks.Clear();
		TextAsset file = Resources.Load(XML_PATH) as TextAsset;
		if (file == null)
		{
			return;
		}

		SecurityParser parser = new SecurityParser();
		parser.LoadXml(file.text);
		foreach (SecurityElement pack in parser.ToXml().GetElementsByTagName("Pack"))
		{
			string packName = pack.Attribute("name");
			if (pack.Attribute("free") == "true")
			{
				m_FreePacks.Add(packName);
			}
			foreach (SecurityElement item in pack.GetElementsByTagName("Item"))
			{
				m_PackForItem[item.Attribute("name")] = packName;
			}
		}
	}

	/// <summary>
	/// The pack that unlocks the item; null when the item belongs to no pack.
	/// </summary>
	public string GetPackForItem(string itemName)
	{
		string pack;
		return itemName != null && m_PackForItem.TryGetValue(itemName, out pack) ? pack : null;
	}

	public bool IsPackFree(string packName)
	{
		return packName != null && m_FreePacks.Contains(packName);
	}
}
