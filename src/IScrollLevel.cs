/*
 * Adds a per-level update hook whose out bool reports whether the level is enabled.
 */
using UnityEngine;

public interface IScrollLevel : IScrollPage
{
	void OnUpdateLevel( tk2dUIScrollPage scrollPage, GameObject level, int pageIndex, int levelIndex, out bool enable);
}
