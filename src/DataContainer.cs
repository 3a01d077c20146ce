using System.IO;
using UnityEngine;

/// <summary>
/// The game data of type T, read once through DataBuilder from the shipped "data" asset.
/// </summary>
public static class DataContainer<T> where T : class
{
	private static T data;

	public static T Data
	{
		get
		{
			if (data == null)
			{
				using (MemoryStream stream = new MemoryStream(Resources.Load<TextAsset>("data").bytes))
				{
					data = (T)new DataBuilder().Deserialize(stream, null, typeof(T));
				}
			}
			return data;
		}
	}
}
