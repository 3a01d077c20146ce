/*
 * Shared delegates, enums and UI handler interfaces, plus MessageEventCallbacks, which keeps a
 * named list of delegates per event. Listeners are added or removed by name, and the Create and
 * OnGet methods fold a name's list into one multicast delegate of the requested signature. Popups,
 * overlays and scenes all extend IHandlerBase, so each of them also implements DoDataExchange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//////////////////////////////////////////////////////////////////////////
// Scripts/Common/Delegates.cs
//////////////////////////////////////////////////////////////////////////
public delegate void Callback();
public delegate void Callback<T>( T arg1 );
public delegate void Callback<T,U>( T arg1, U arg2 );
public delegate void Callback<T,U,V>( T arg1, U arg2, V arg3 );

//////////////////////////////////////////////////////////////////////////
// Scripts/Common/enums.cs
//////////////////////////////////////////////////////////////////////////
public enum DIRECTION
{
	NONE,
	UP,
	DOWN,
	LEFT,
	RIGHT,
	RANDOM,
}

//////////////////////////////////////////////////////////////////////////
// Scripts/Common/IAnimationHandler.cs
//////////////////////////////////////////////////////////////////////////
public interface IAnimationHandler
{
	IEnumerator CoShowAnimation();
	IEnumerator CoHideAnimation();
}

//////////////////////////////////////////////////////////////////////////
// Scripts/Common/IHandlerBase.cs
//////////////////////////////////////////////////////////////////////////
public interface IHandlerBase
{
	void DoDataExchange();
}

//////////////////////////////////////////////////////////////////////////
// Scripts/Common/Messenger.cs
//////////////////////////////////////////////////////////////////////////
public enum MessengerMode {
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER,
}

public class MessageEventCallbacks
{
	/// <summary>
	/// Maps each name to its listener list; GetDelegates creates the lists lazily, and a name is
	/// never removed, even once its list is emptied.
	/// </summary>
	private Dictionary<string, List<Delegate>> _delegates = new Dictionary<string, List<Delegate>>();
	
	public Callback OnGetCallback( string name, MessengerMode mode )
	{
		List<Delegate> arrDelegates = GetDelegates( name, mode );
		
		// Null only under REQUIRE_LISTENER for an unknown name; DONT_REQUIRE_LISTENER creates an
		// empty list instead, and the result is then null because nothing is combined.
		if ( arrDelegates == null ) return null;
		
		Callback result = null;
		
		// The foreach casts each stored Delegate to Callback, so a listener added under this name
		// with another signature throws InvalidCastException here.
		foreach ( Callback iter in arrDelegates )
		{
			if ( iter == null )
				continue;
			
			// Combines in insertion order, so listeners run in the order they were added; for
			// example, A then B gives A+B.
			result += iter;
		}
		
		return result;
	}
	
	/// <summary>
	/// Same folding as OnGetCallback, for one-argument listeners; the combined delegate is a
	/// snapshot, so listeners added later are not part of it.
	/// </summary>
	public Callback<T> CreateCallback<T>( string name, MessengerMode mode )
	{
		List<Delegate> arrDelegates = GetDelegates( name, mode );
		
		if ( arrDelegates == null ) return null;
		
		Callback<T> result = null;
		
		foreach ( Callback<T> iter in arrDelegates )
		{
			if ( iter == null )
				continue;
			
			result += iter;
		}
		
		return result;
	}
	
	/// <summary>
	/// Two-argument version; mixing signatures under one name fails the cast in the loop.
	/// </summary>
	public Callback<T,U> CreateCallback<T,U>( string name, MessengerMode mode )
	{
		List<Delegate> arrDelegates = GetDelegates( name, mode );
		
		if ( arrDelegates == null ) return null;
		
		Callback<T,U> result = null;
		
		foreach ( Callback<T,U> iter in arrDelegates )
		{
			if ( iter == null )
				continue;
			
			result += iter;
		}
		
		return result;
	}
	
	public void OnListenerAdding( string name, Delegate listener )
	{
		List<Delegate> arrDelegates = GetDelegates( name, MessengerMode.DONT_REQUIRE_LISTENER );
		
		// Contains uses delegate equality, so adding the same method on the same target twice
		// keeps a single entry.
		if( !arrDelegates.Contains( listener ) )
			arrDelegates.Add( listener );
	}
	
	public void OnRemoveListener( string name, Delegate listener )
	{
		List<Delegate> arrDelegates = GetDelegates( name, MessengerMode.DONT_REQUIRE_LISTENER );
		// Removing an absent listener does nothing, but an unknown name still gets an empty list
		// created for it.
		arrDelegates.Remove( listener );
	}
	
	/// <summary>
	/// With REQUIRE_LISTENER, a missing name logs an error and returns null; otherwise the name
	/// gets a new empty list, so later lookups find it.
	/// </summary>
	private List<Delegate> GetDelegates( string name, MessengerMode mode )
	{
		List<Delegate> arrDelegates;
		
		if ( !_delegates.TryGetValue( name, out arrDelegates ) )
		{
			if ( mode == MessengerMode.REQUIRE_LISTENER )
			{
				Debug.LogError( String.Format( "name \'{0}\' is missing a listener.", name ) );
				return null;
			}
			else
			{
				arrDelegates = new List<Delegate>();
				_delegates.Add( name, arrDelegates );
			}
		}
		
		return arrDelegates;
	}
}

//////////////////////////////////////////////////////////////////////////
// Scripts/Common/UIOverlay.cs
//////////////////////////////////////////////////////////////////////////
public interface IUIOverlay : IHandlerBase
{
	void OnEnterUIOverlay( object param );
	void OnLeaveUIOverlay();
}

//////////////////////////////////////////////////////////////////////////
// WordsearchBible/Scripts/GameScene.cs
//////////////////////////////////////////////////////////////////////////
public interface IGameScene : IHandlerBase
{
	void OnEnterScene( object param );
	void OnLeaveScene();
}

//////////////////////////////////////////////////////////////////////////
// DailyCatholicMass/Scripts/Common/Localizer.cs
//////////////////////////////////////////////////////////////////////////
public enum LocaleType
{
	EN,		// English
	SE,		// Swedish
	DK,		// Danish
	NO,		// Norwegian
	DE,		// Germany
	
	/// <summary>
	/// MAX_LOCALE comes last and equals the locale count (5), so it can serve as an array size or
	/// loop bound.
	/// </summary>
	MAX_LOCALE
}

//////////////////////////////////////////////////////////////////////////
// WordsearchBible/Scripts/PackageScene.cs
//////////////////////////////////////////////////////////////////////////
public enum PAGE_ICON_POSITION
{
	DISABLE,
	
	TOP,
	BOTTOM,
}

public enum PAGE_ICON_ALIGN
{
	DISABLE,
	
	TOP,
	BOTTOM,
}



//////////////////////////////////////////////////////////////////////////
// Scripts/PackageSelectSceneHandler.cs
//////////////////////////////////////////////////////////////////////////
public enum PAGE_EFFECT_TYPE
{
	IN,
	OUT,
}


//////////////////////////////////////////////////////////////////////////
// WordsearchBible/Scripts/PopupWindow.cs
//////////////////////////////////////////////////////////////////////////
public interface IPopupWnd : IHandlerBase
{
	void OnEnterPopup( object param );
	void OnLeavePopup();
}

//////////////////////////////////////////////////////////////////////////
// Scripts/Common/ScorePopupHandler.cs
//////////////////////////////////////////////////////////////////////////
public enum POPUP_STATUS
{
	PLAY_AGAIN,
	NEXT_LEVEL,
	LEVEL_SCENE,
	RESUME,
	SETTING,
	MAIN,
	
	/// <summary>
	/// PAUSE follows the UI choices; SettingPopupHandler reports it when it was opened with a
	/// param.
	/// </summary>
	PAUSE,
	QUIZ,
	BACK,
}

//////////////////////////////////////////////////////////////////////////
// WordsearchBilbeQuiz/Scripts/ScorePopupHandler.cs
//////////////////////////////////////////////////////////////////////////
public enum QUIZ_CLOSE_TYPE
{
	GO_BACK,
	GO_MAIN,
	NEXT_LEVEL,
	NEXT_QUIZ,
	TRY_AGAIN,
	CLOSE,
	BACK,
}

public enum PUZZLE_MODE
{
	EASY,
	NORMAL,
	HARD,
}

public enum RECYCLE_STATE
{
	ABANDONED,
	PREPARED,
	OCCUPIED,
}

public enum STRETCH_SIDE
{
	VIRTICAL,
	HORIZONTAL,
	BOTH,
}

/// <summary>
/// The flag bits sit in the top byte (bits 24 to 26), leaving the low 24 bits free; for example,
/// FlipX|Rot90 = 0x05000000.
/// </summary>
[Flags]
public enum tk2dTileFlags
{
	None	= 0x00000000,
	FlipX	= 0x01000000,
	FlipY	= 0x02000000,
	Rot90	= 0x04000000,
}
