using UnityEngine;

/// <summary>
/// Tagged debug output: each line is written to the engine log as "[TAG] message".
/// </summary>
public static class Debudge
{
	#region Public Methods
	public static void Log(string tag, string message)
	{
		Debug.Log(Format(tag, message));
	}

	public static void LogWarning(string tag, string message)
	{
		Debug.LogWarning(Format(tag, message));
	}

	public static void LogWarningFormat(string tag, string format, params object[] args)
	{
		Debug.LogWarning(Format(tag, string.Format(format, args)));
	}

	public static void LogError(string tag, string message)
	{
		Debug.LogError(Format(tag, message));
	}
	#endregion

	#region Private Methods
	private static string Format(string tag, string message)
	{
		return "[" + tag + "] " + message;
	}
	#endregion
}
