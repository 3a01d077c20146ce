using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pages (IGameScene) and popups (IPopupWnd) found by name among the loaded objects, inactive ones
/// included. One page is shown at a time, with a history for Back; popups stack over it.
/// </summary>
public static class Scene
{
	private class Popup
	{
		public GameObject window;
		public Callback<object> onClose;
	}

	/// <summary>
	/// Only the delay transition exists: the change happens SceneChangeTime seconds after the call.
	/// </summary>
	public static string TransitionName;
	public static float SceneChangeTime;

	private static bool escapeEvent;
	private static GameObject current;
	private static List<string> history = new List<string>();
	private static List<Popup> popups = new List<Popup>();
	private static SceneDriver driver;

	/// <summary>
	/// The Escape (Android back) key sends "OnEscape" to the top popup, else to the current scene.
	/// </summary>
	public static bool EnableAndroidEscapeEvent
	{
		get { return escapeEvent; }
		set
		{
			escapeEvent = value;
			GetDriver();
		}
	}

	public static void ChangeTo(string name, object param = null)
	{
		Change(name, param, true);
	}

	/// <summary>
	/// Changes to the scene on top of the history and takes it off; the scene left is not pushed.
	/// </summary>
	public static void Back(object param = null)
	{
		if (history.Count == 0)
		{
			return;
		}

		string name = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		Change(name, param, false);
	}

	public static void AddHistory(string name)
	{
		history.Add(name);
	}

	public static void ShowPopup(string name, object param, Callback<object> onClose)
	{
		GameObject window = Find(name);
		if (window == null)
		{
			return;
		}

		GetDriver();
		Popup popup = new Popup();
		popup.window = window;
		popup.onClose = onClose;
		popups.Add(popup);

		window.SetActive(true);
		window.GetComponent<IPopupWnd>().OnEnterPopup(param);
	}

	/// <summary>
	/// Closes the named popup and every popup stacked above it; only the named popup's onClose is
	/// called, once all of them are closed. A popup that is not open is ignored.
	/// </summary>
	public static void ClosePopup(string name, object result = null)
	{
		RemoveDestroyedPopups();
		int index = popups.FindLastIndex(p => p.window.name == name);
		if (index < 0)
		{
			return;
		}

		Callback<object> onClose = popups[index].onClose;
		for (int i = popups.Count - 1; i >= index; i--)
		{
			GameObject window = popups[i].window;
			popups.RemoveAt(i);
			window.GetComponent<IPopupWnd>().OnLeavePopup();
			window.SetActive(false);
		}

		if (onClose != null)
		{
			onClose(result);
		}
	}

	public static GameObject CurrentPopup()
	{
		RemoveDestroyedPopups();
		return popups.Count > 0 ? popups[popups.Count - 1].window : null;
	}

	public static bool IsPopupOpen()
	{
		return CurrentPopup() != null;
	}

	/// <summary>
	/// Calls the named method, private ones too, on every active T.
	/// </summary>
	public static void SendMessage<T>(string method) where T : Component
	{
		foreach (T target in Object.FindObjectsOfType<T>())
		{
			target.SendMessage(method);
		}
	}

	private static void Change(string name, object param, bool pushCurrent)
	{
		GetDriver();
		if (SceneChangeTime > 0f)
		{
			driver.StartCoroutine(CoChange(name, param, pushCurrent));
		}
		else
		{
			DoChange(name, param, pushCurrent);
		}
	}

	private static IEnumerator CoChange(string name, object param, bool pushCurrent)
	{
		yield return new WaitForSeconds(SceneChangeTime);
		DoChange(name, param, pushCurrent);
	}

	private static void DoChange(string name, object param, bool pushCurrent)
	{
		GameObject next = Find(name);
		if (next == null)
		{
			return;
		}

		if (current != null)
		{
			current.GetComponent<IGameScene>().OnLeaveScene();
			current.SetActive(false);
			if (pushCurrent)
			{
				history.Add(current.name);
			}
		}

		current = next;
		next.SetActive(true);
		next.GetComponent<IGameScene>().OnEnterScene(param);
	}

	private static GameObject Find(string name)
	{
		foreach (GameObject go in Resources.FindObjectsOfTypeAll<GameObject>())
		{
			if (go.name == name)
			{
				return go;
			}
		}

		Debug.LogError("Scene: no object named " + name);
		return null;
	}

	private static void RemoveDestroyedPopups()
	{
		popups.RemoveAll(p => p.window == null);
	}

	private static SceneDriver GetDriver()
	{
		if (driver == null)
		{
			GameObject go = new GameObject("SceneDriver");
			driver = go.AddComponent<SceneDriver>();
		}
		return driver;
	}

	/// <summary>
	/// Hidden per-frame helper: polls the Escape key and runs delayed scene changes.
	/// </summary>
	private class SceneDriver : MonoBehaviour
	{
		private void Update()
		{
			if (!escapeEvent || !Input.GetKeyDown(KeyCode.Escape))
			{
				return;
			}

			GameObject popup = CurrentPopup();
			if (popup != null)
			{
				popup.SendMessage("OnEscape");
			}
			else if (current != null)
			{
				current.SendMessage("OnEscape");
			}
		}
	}
}
