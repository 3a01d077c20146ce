// Stand-in for 2D Toolkit (tk2d): text meshes and sprites that keep their Renderer's bounds in step
// with what they would draw, the UI item's messages, the scroll area and the camera's extents.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	/// <summary>
	/// Every glyph of the stand-in font takes this cell, in world units.
	/// </summary>
	private const float GlyphWidth = 20f;
	private const float LineHeight = 30f;

	public string text = "";
	public Color color = Color.white;
	public TextAnchor anchor = TextAnchor.MiddleCenter;
	public tk2dFontData font;

	void Awake()
	{
		Commit();
	}

	/// <summary>
	/// Builds the mesh of the current text: the Renderer's bounds cover it, placed by the anchor.
	/// </summary>
	public void Commit()
	{
		string[] lines = text.Split('\n');
		float width = 0f;
		foreach (string line in lines)
			width = Mathf.Max(width, line.Length * GlyphWidth);
		float height = text.Length == 0 ? 0f : lines.Length * LineHeight;
		string place = anchor.ToString();
		Vector3 center = new Vector3(
			place.EndsWith("Left") ? width / 2f : place.EndsWith("Right") ? -width / 2f : 0f,
			place.StartsWith("Upper") ? -height / 2f : place.StartsWith("Lower") ? height / 2f : 0f,
			0f);
		GetComponent<Renderer>().localBounds = new Bounds(center, new Vector3(width, height, 0f));
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSprite : MonoBehaviour
{
	/// <summary>
	/// The sprite collection: names by id, shared by every sprite.
	/// </summary>
	private static readonly List<string> spriteNames = new List<string>();

	public Color color = Color.white;
	public int spriteId;
	private Vector3[] vertices;

	public string spriteName
	{
		get { return spriteId < spriteNames.Count ? spriteNames[spriteId] : null; }
		set
		{
			int id = spriteNames.IndexOf(value);
			if (id < 0)
			{
				id = spriteNames.Count;
				spriteNames.Add(value);
			}
			spriteId = id;
		}
	}

	/// <summary>
	/// The quad's corners (lower left, upper right, upper left, lower right), taken from the
	/// Renderer's bounds on first use; Build applies changes made to them.
	/// </summary>
	public Vector3[] GetVerticesReference()
	{
		if (vertices == null)
		{
			Bounds bounds = GetComponent<Renderer>().localBounds;
			vertices = new Vector3[] { bounds.min, bounds.max, new Vector3(bounds.min.x, bounds.max.y, 0f), new Vector3(bounds.max.x, bounds.min.y, 0f) };
		}
		return vertices;
	}

	public void Build()
	{
		Vector3[] corners = GetVerticesReference();
		GetComponent<Renderer>().localBounds = new Bounds((corners[0] + corners[1]) / 2f, corners[1] - corners[0]);
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSlicedSprite : MonoBehaviour
{
	public Color color = Color.white;
	[SerializeField]
	private Vector2 _dimensions;

	/// <summary>
	/// Width and height in world units; the Renderer's bounds, centred on the object, follow them.
	/// </summary>
	public Vector2 dimensions
	{
		get { return _dimensions; }
		set
		{
			_dimensions = value;
			GetComponent<Renderer>().localBounds = new Bounds(Vector3.zero, new Vector3(value.x, value.y, 0f));
		}
	}
}

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";
	public string SendMessageOnReleaseMethodName = "";

	/// <summary>
	/// A whole press on the item: down, up, click, release, each sent to the target (with this
	/// item as the argument) when its method name is set.
	/// </summary>
	public void SimulateClick()
	{
		Send(SendMessageOnDownMethodName);
		Send(SendMessageOnUpMethodName);
		Send(SendMessageOnClickMethodName);
		Send(SendMessageOnReleaseMethodName);
	}

	/// <summary>
	/// The stand-in does not resize its collider on press, so it keeps no default size to update.
	/// </summary>
	public void UpdateDefaultColliderSize()
	{
	}

	private void Send(string methodName)
	{
		if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
			sendMessageTarget.SendMessage(methodName, this);
	}
}

/// <summary>
/// A vertical scroll area without drag handling: Value (0..1) moves the content up by that part of
/// the length that does not fit.
/// </summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	[SerializeField]
	private float _contentLength;
	[SerializeField]
	private float _visibleAreaLength;
	[SerializeField]
	private float _value;

	public float ContentLength
	{
		get { return _contentLength; }
		set { _contentLength = value; UpdateContent(); }
	}

	public float VisibleAreaLength
	{
		get { return _visibleAreaLength; }
		set { _visibleAreaLength = value; UpdateContent(); }
	}

	public float Value
	{
		get { return _value; }
		set { _value = Mathf.Clamp01(value); UpdateContent(); }
	}

	private void UpdateContent()
	{
		if (contentContainer == null)
			return;
		Vector3 position = contentContainer.transform.localPosition;
		position.y = _value * Mathf.Max(0f, _contentLength - _visibleAreaLength);
		contentContainer.transform.localPosition = position;
	}
}

public class tk2dCamera : MonoBehaviour
{
	/// <summary>
	/// The screen in world units (one unit a pixel), centred on the camera.
	/// </summary>
	public Rect ScreenExtents
	{
		get
		{
			Vector3 position = transform.position;
			return new Rect(position.x - Screen.width / 2f, position.y - Screen.height / 2f, Screen.width, Screen.height);
		}
	}
}

public class tk2dFontData : MonoBehaviour
{
}

public class tk2dUIScrollPage : MonoBehaviour
{
}
