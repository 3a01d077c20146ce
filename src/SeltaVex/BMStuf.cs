/*
 * Extension helpers for Unity components, game objects, tk2d sprites and text, TimeSpan display
 * strings, vectors and XML attributes, plus a tween helper. The prefab helpers instantiate a copy,
 * parent it, and reset its local position, rotation and scale so it sits exactly at the parent's
 * origin. The vector helpers work on struct copies and return the changed value, so callers must
 * assign the result.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using PriveLio;
using LitJson;

///////////////////////////////////////////////////////
// 확장 함수
///////////////////////////////////////////////////////

///////////////////////////////////////////////////////////////////
// Scripts/Common/Extensions/ComponentEx.cs
///////////////////////////////////////////////////////////////////
public static class ComponentEx
{
	/// <summary>
	/// Unlike the Transform and GameObject versions, this one leaves the child on the prefab's
	/// layer.
	/// </summary>
	public static GameObject AddChildFromPrefab(this Component component, GameObject prefab)
	{
		GameObject child = UnityEngine.Object.Instantiate(prefab);
		
		child.transform.parent = component.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = Vector3.one;
		
		return child;
	}

}

///////////////////////////////////////////////////////////////////
// Scripts/Common/Extensions/ConvertEx.cs
///////////////////////////////////////////////////////////////////
public static class ConvertEx
{
	/// <summary>
	/// Shows whole days when there are any, else hours:minutes; for example, 2 days 5 hours gives
	/// 2d, and 3 hours 7 minutes gives 03:07. Seconds are dropped.
	/// </summary>
	public static string ToDays(this TimeSpan ts)
	{
		if (ts.Days > 0)
		{
			return string.Format("{0}d", ts.Days);
		}
		
		return string.Format("{0:00}:{1:00}", ts.Hours, ts.Minutes);
	}
	
	/// <summary>
	/// Shows only the largest nonzero unit, truncated: 1h 59m gives Age:1h, and under a minute
	/// gives Age: now. A negative span also falls through to Age: now.
	/// </summary>
	public static string ToTimeString(this TimeSpan ts)
	{
		if (ts.Days > 0)
		{
			return string.Format("Age:{0}d", ts.Days);
		}
		
		if (ts.Hours > 0)
		{
			return string.Format("Age:{0}h", ts.Hours);
		}
		
		if (ts.Minutes > 0)
		{
			return string.Format("Age:{0}m", ts.Minutes);
		}
		
		return "Age: now";
	}
	
	/// <summary>
	/// The thresholds use totals but print the component: 25 hours gives Exp:1d, 90 minutes gives
	/// Exp:1h, and 45 seconds gives Exp:45s.
	/// </summary>
	public static string ToExpireString(this TimeSpan ts)
	{
		if (ts.TotalHours >= 24)
		{
			return string.Format("Exp:{0}d", ts.Days);
		}
		
		if (ts.TotalMinutes >= 60)
		{
			return string.Format("Exp:{0}h", ts.Hours);
		}
		
		if (ts.Minutes > 0)
		{
			return string.Format("Exp:{0}m", ts.Minutes);
		}
		
		return string.Format("Exp:{0}s", ts.Seconds);
	}
}

///////////////////////////////////////////////////////////////////
// Scripts/Common/Extensions/GameObjectEx.cs
///////////////////////////////////////////////////////////////////
namespace SeltaVex
{
	public enum LineOffset
	{
		Centered,
		Inner,		// points is inside the polygon
		Outer,
	}
}

public static class GameObjectEx
{
	/// <summary>
	/// Destroys go's parent, taking go and its siblings with it; go must have a parent, or the
	/// parent lookup throws NullReferenceException.
	/// </summary>
	public static void AdvancedDestroy(this GameObject go)
	{
		GameObject.Destroy(go.transform.parent.gameObject);
	}
	
	public static void DestroyChildren(this GameObject go)
	{
		Transform t = go.transform;
		// Iterates from the last child down; because Destroy is deferred to the end of the frame,
		// DetachChildren then clears the hierarchy at once.
		for (int i=t.childCount-1; 0<=i; --i)
		{
			Transform child = t.GetChild(i);
			if (child == null)
				continue;
			
			GameObject.Destroy(child.gameObject);
		}
		
		t.DetachChildren();
	}
	
	/// <summary>
	/// Also copies the parent's layer; when the prefab lacks T, it logs an error and returns null,
	/// leaving the new instance in place.
	/// </summary>
	public static T AddChild<T> (this GameObject parent, GameObject prefab) where T : Component
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab);
		
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		
		go.layer = parent.layer;
		
		T component = go.GetComponent<T>();
		if (component == null)
		{
			Debug.LogError("cannot find component " + typeof(T).FullName);
		}
		
		return component;
	}

	/// <summary>
	/// False when any world position coordinate is NaN or infinite.
	/// </summary>
	public static bool IsValidTransform(this GameObject gameObject)
	{
		Vector3 p = gameObject.transform.position;
		if (float.IsNaN(p.x) || float.IsNaN(p.y) || float.IsNaN(p.z) ||
		    float.IsInfinity(p.x) || float.IsInfinity(p.y) || float.IsInfinity(p.z))
		{
			return false;
		}
		
		return true;
	}
}


///////////////////////////////////////////////////////////////////
// Scripts/Common/Extensions/tk2dSpriteEx.cs
///////////////////////////////////////////////////////////////////
public static class tk2dSpriteEx
{
	/// <summary>
	/// Same as Inset but scaled by 0.1, so the default moves each vertex 0.1 on both axes.
	/// </summary>
	public static void InsetFromRect(this tk2dSprite sprite, float inset = 1f)
	{
		Vector3[] positions = sprite.GetVerticesReference();
		
		positions[0].x += inset * 0.1f;
		positions[0].y += inset * 0.1f;
		
		positions[1].x -= inset * 0.1f;
		positions[1].y -= inset * 0.1f;
		
		positions[2].x += inset * 0.1f;
		positions[2].y -= inset * 0.1f;
		
		positions[3].x -= inset * 0.1f;
		positions[3].y += inset * 0.1f;
		
		sprite.Build();
	}
	
	/// <summary>
	/// Shifts vertex 0 by (+inset,+inset), 1 by (-,-), 2 by (+,-) and 3 by (-,+) in the array from
	/// GetVerticesReference, then calls Build; the array needs at least four entries.
	/// </summary>
	public static void Inset(this tk2dSprite sprite, float inset = 1f)
	{
		Vector3[] positions = sprite.GetVerticesReference();
		
		positions[0].x += inset;
		positions[0].y += inset;
		
		positions[1].x -= inset;
		positions[1].y -= inset;
		
		positions[2].x += inset;
		positions[2].y -= inset;
		
		positions[3].x -= inset;
		positions[3].y += inset;
		
		sprite.Build();
	}
}

///////////////////////////////////////////////////////////////////
// Scripts/Common/Extensions/tk2dTextMeshEx.cs
///////////////////////////////////////////////////////////////////
public static class tk2dTextMeshEx
{
	/// <summary>
	/// Commits right after swapping the font, as the other tk2dTextMesh edits here also do.
	/// </summary>
	public static void SetFontName(this tk2dTextMesh textMesh, string fontName)
	{
		textMesh.font = PackageHelper.GetFontData(fontName);

		textMesh.Commit();
	}
}

///////////////////////////////////////////////////////////////////
// Scripts/Common/Extensions/Transform.cs
///////////////////////////////////////////////////////////////////
public static class TransformEx
{
	public static GameObject AddChildFromPrefab(this Transform parent, GameObject prefab)
	{
		GameObject child = UnityEngine.Object.Instantiate(prefab);
		
		child.transform.parent = parent;
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = Vector3.one;
		
		child.layer = parent.gameObject.layer;
		
		return child;
	}
	
	/// <summary>
	/// Walks a path one name per step; for example, Find("a","b") looks up b under a. It logs an
	/// error and returns null at the first missing name, and with no names it returns the starting
	/// transform. The inner call binds to Unity's instance Find(string), not this extension, so it
	/// does not recurse.
	/// </summary>
	public static Transform Find(this Transform transform, params string[] arrNames)
	{
		foreach(string name in arrNames)
		{
			transform = transform.Find(name);
			if (transform==null)
			{
				Debug.LogError("cannot find Transform.name = " + name);
				return null;
			}
		}
		
		return transform;
	}
}

///////////////////////////////////////////////////////////////////
// Scripts/Common/Extensions/Util.cs
///////////////////////////////////////////////////////////////////
public static class Util
{
	//
	// 일정 시간동안 Vector3.Lerp을 실행한다.
	//
	public static Tweener MoveTo( Vector3 from, Vector3 to, float time, EaseType easeType, TweenDelegate.TweenCallback onComplete )
	{
		// Every call creates a new empty GameObject, and the tween moves its position from 'from'
		// to 'to'; the object is destroyed once the tween completes.
		Transform transform = new GameObject().transform;
		transform.position = from;
		
		return HOTween.To(transform, time, new TweenParms().Prop("position", to).Ease(easeType).OnComplete(delegate() {
			// The callback runs before the helper object is destroyed.
			if (onComplete != null)
				onComplete();
			GameObject.Destroy(transform.gameObject);
		}));
	}
}

///////////////////////////////////////////////////////////////////
// Scripts/Common/Extensions/VectorEx.cs
///////////////////////////////////////////////////////////////////
public static class VectorEx
{
	///
	/// Vector2
	///
	
	public static Vector2 AddX( this Vector2 v, float offset )
	{
		v.x += offset;
		return v;
	}
	
	public static Vector2 AddY( this Vector2 v, float offset )
	{
		v.y += offset;
		return v;
	}
	
	public static Vector2 SetX( this Vector2 v, float x )
	{
		v.x = x;
		return v;
	}
	
	public static Vector2 SetY( this Vector2 v, float y )
	{
		v.y = y;
		return v;
	}
	
	///
	/// Vector3
	///
	
	public static Vector3 AddX( this Vector3 v, float offset )
	{
		// The Vector3 versions also cover z and can be chained, as in v.SetX(0).AddY(2).
		v.x += offset;
		return v;
	}
	
	public static Vector3 AddY( this Vector3 v, float offset )
	{
		v.y += offset;
		return v;
	}
	
	public static Vector3 AddZ( this Vector3 v, float offset )
	{
		v.z += offset;
		return v;		
	}
	
	public static Vector3 SetX( this Vector3 v, float x )
	{
		v.x = x;
		return v;
	}
	
	public static Vector3 SetY( this Vector3 v, float y )
	{
		v.y = y;
		return v;
	}
	
	public static Vector3 SetZ( this Vector3 v, float z )
	{
		v.z = z;
		return v;
	}
}

///////////////////////////////////////////////////////////////////
// Scripts/Common/Extensions/XmlNodeEx.cs
///////////////////////////////////////////////////////////////////
public static class XmlNodeEx
{
	/// <summary>
	/// Text that does not parse as T throws FormatException; T must be a convertible type such as
	/// int, float or bool.
	/// </summary>
	public static T GetAttribute<T>( this XmlNode node, string attribute )
	{
		// A missing attribute throws NullReferenceException; numbers are read in the invariant
		// culture, so "1.5" is a float on every device.
		return (T)Convert.ChangeType( node.Attributes[attribute].Value, typeof(T), CultureInfo.InvariantCulture );
	}
	
	/// <summary>
	/// Out-parameter form of the same conversion, which lets T be inferred from the variable.
	/// </summary>
	public static void GetAttribute<T>( this XmlNode node, out T v, string attribute )
	{
		v = (T)Convert.ChangeType( node.Attributes[attribute].Value, typeof(T), CultureInfo.InvariantCulture );
	}
}
