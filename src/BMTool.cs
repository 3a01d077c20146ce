using System;
using System.IO;
using UnityEngine;

public static class BMTool
{
	/// <summary>
	/// World length of a screen length for an orthographic camera, whose view is orthographicSize * 2
	/// world units high.
	/// </summary>
	public static float ConvertPixelToWorldLength(Camera camera, float pixels)
	{
		return pixels * camera.orthographicSize * 2f / Screen.height;
	}
}

public static class JsonFileSystem
{
	/// <summary>
	/// Writes the text to a file of that name under Application.persistentDataPath.
	/// </summary>
	public static void Write(string name, string json)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, name), json);
	}
}

[Flags]
public enum ExtraFlag
{
	GDPR_FULL_SUPPORT			= 0x0001,
	GDPR_EU_COUNTRY_SUPPORT		= 0x0002,
}
