using System;
using System.Linq;
using System.Reflection;

using UnityEngine;

namespace TelraTia.Utilities.DeepLinks.Extensions
{
	/// <summary>
	/// Deep link extensions
	/// </summary>
    public static class DeepLinkExtensions
    {
		/// <summary>
		/// Gets a list of types based on the input type converted through unity reflect class name search
		/// </summary>
		/// <returns>An array of classes using the type as a constructor</returns>
		/// <param name="t">Type of class you want to construct - used as the string target</param>
		public static Type[] GetDerivedTypes(this Type t)
		{
        	return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => {
        		try 
				{
            		var name = t.Name;
            		var search = name.Replace("Handler", string.Empty);
            		var tclasses = a.GetTypes().Where(x => x.Name.ToLower().Contains(search.ToLower()));

					if (tclasses.Any())
					{ 
						Debug.Log("DEEP_LINKS - "+name+" Found"+" count "+tclasses.Count());
					}

					foreach(var typestr in tclasses)
					{
						Debug.Log("type: "+typestr+" count "+tclasses.Count());
					}

            		return tclasses;
            	}
					
				catch (ReflectionTypeLoadException ex)
				{
            		Debug.LogWarning(string.Format("Could not load types for: {0}. {1}", a, ex.Message));
            	}

            	return Enumerable.Empty<Type>();
        	}).ToArray();
		}
    }
}
