/*
 * Callbacks a tk2dUIScrollPage owner receives when a page changes or refreshes.
 */
using UnityEngine;

public interface IScrollPage
{
	void OnChangedPage( tk2dUIScrollPage scrollPage, GameObject page, int pageIndex );
	void OnUpdatePage( tk2dUIScrollPage scrollPage, GameObject page, int pageIndex );
}
