using LitJson;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// A data object with a key, under which the player's state for it (a T) is kept in PlayerPrefs
	/// as JSON: read on first use, written by SaveContext.
	/// </summary>
	public abstract class Keyed<T> where T : class, new()
	{
		public string key;

		private T state;

		protected T State
		{
			get
			{
				if (state == null)
				{
					string json = PlayerPrefs.GetString(key, string.Empty);
					state = json == string.Empty ? new T() : JsonMapper.ToObject<T>(json);
				}
				return state;
			}
		}

		public void SaveContext()
		{
			PlayerPrefs.SetString(key, JsonMapper.ToJson(State));
			PlayerPrefs.Save();
		}
	}
}
