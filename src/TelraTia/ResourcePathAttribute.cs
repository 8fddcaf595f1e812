/*
 * Marks a class with a resource path, removing one leading slash; a null or empty path logs an
 * error and leaves Path null.
 */
using System;
using UnityEngine;

namespace TelraTia
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ResourcePathAttribute : Attribute
	{
		public string Path { get; set; }
		
		public ResourcePathAttribute(string path)
		{
			if (!string.IsNullOrEmpty(path))
			{
				// Only the first character is checked, so "//ui/menu" is stored as "/ui/menu".
				if(path[0] == '/')
				{
					path = path.Substring(1);
				}
				Path = path;
			}
			else
			{
				Debug.LogError("Invalid path (empty/null).");
			}
		}
	}
}
