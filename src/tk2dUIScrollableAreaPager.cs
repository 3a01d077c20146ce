using System.Collections.Generic;
using Debugger = PriveLio.Diagnostics.Debugger;
using Holoville.HOTween;
using UnityEngine;

[RequireComponent(typeof(tk2dUIScrollableArea))]
public class tk2dUIScrollableAreaPager : MonoBehaviour
{
	public float iconOffset = 35f;
	public float iconMargin = 25f;
	// page icon position top or bot
	public PAGE_ICON_POSITION pageIconPosition = PAGE_ICON_POSITION.DISABLE;
	public tk2dSprite activePageIcon;
	public tk2dSprite deactivePageIcon;

	// internal
	tk2dUIScrollableArea scrollArea = null;
	int itemCount = 0;
	float itemOffSet = 0;
	int prevPageIndex = 0;
	float threshold = 0;

	List<tk2dSprite> pageIcons;

	// Use this for initialization
	void Start()
	{
		scrollArea = GetComponent<tk2dUIScrollableArea> ();
		// One page equals one visible area, so the content length must be an exact multiple of it.
		Debugger.Assert (Mathf.Approximately (scrollArea.ContentLength % scrollArea.VisibleAreaLength, 0), "Must be a multiple of 'ContentLength' is 'VisibleAreaLength'.");

		// Example: content 3000, visible 1000 gives 3 pages. Scroll Value runs 0..1, so each page
		// is 0.5 of Value, and a snap needs a drag of at least about 0.167. A single page stays at 0.
		itemCount = (int)(scrollArea.ContentLength / scrollArea.VisibleAreaLength);
		itemOffSet = 1f / Mathf.Max(itemCount - 1, 1);
		threshold = itemOffSet / 3f;

		if (pageIconPosition != PAGE_ICON_POSITION.DISABLE) {
			CreatePageIcons ();
		}
	}

	void Update()
	{
		// Snaps only on release, and not while the previous snap tween is still moving Value.
		if (UnityEngine.Input.GetMouseButtonUp(0))
		{
			if (HOTween.IsTweening(scrollArea))
				return;

			float curItemValue = itemOffSet * prevPageIndex;
			// A positive distance means a forward drag. Example: page 0 released at 0.3 gives
			// distance 0.3, more than 0.167, so page 1.
			float distance = scrollArea.Value - curItemValue;
			int pageIndex = prevPageIndex;
			if (Mathf.Abs(distance) > threshold)
			{
				if (distance > 0)
				{
					++pageIndex;
				}
				else
				{
					--pageIndex;
				}

				// Each release moves at most one page, and the result always stays within the
				// valid pages.
				pageIndex = Mathf.Clamp(pageIndex, 0, itemCount - 1);
			}

			float targetValue = pageIndex * itemOffSet;

			HOTween.To(scrollArea, 0.2f, "Value", targetValue);
			if (pageIconPosition != PAGE_ICON_POSITION.DISABLE) {
				UpdateIcons (pageIndex);
			}
			prevPageIndex = pageIndex;
		}
	}

	private void CreatePageIcons()
	{
		GameObject go = new GameObject ("PageIcons");
		go.transform.parent = scrollArea.transform;

		BoxCollider col = scrollArea.GetComponent<BoxCollider> ();
		// The icon row sits iconMargin beyond the collider's top or bottom edge. A BoxCollider on
		// the scroll area is required.
		float offsetY = col.size.y * 0.5f + iconMargin;

		if (pageIconPosition == PAGE_ICON_POSITION.TOP) {
			go.transform.localPosition = Vector3.up * offsetY;
		} else {
			go.transform.localPosition = Vector3.down * offsetY;
		}

		pageIcons = new List<tk2dSprite> ();
		// Example: 3 icons with offset 35 are placed at x = -35, 0, 35.
		float initX =  (itemCount - 1) * 0.5f * iconOffset * -1f;
		for (int i = 0; i < itemCount; i++) {
			GameObject icon = GameObject.Instantiate (deactivePageIcon.gameObject);
			icon.transform.parent = go.transform;
			icon.transform.localPosition = new Vector3 (initX + i * iconOffset, 0f, 0f);
			pageIcons.Add (icon.GetComponent<tk2dSprite> ());
		}

		// The first icon starts active because prevPageIndex starts at 0.
		pageIcons [0].spriteId = activePageIcon.spriteId;
	}

	private void UpdateIcons(int pageIndex)
	{
		for (int i = 0; i < pageIcons.Count; i++) {
			if (i == pageIndex) {
				pageIcons [i].spriteId = activePageIcon.spriteId;
			} else {
				pageIcons [i].spriteId = deactivePageIcon.spriteId;
			}
		}
	}
}
