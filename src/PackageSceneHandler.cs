/*
 * Lists the levels of the current package as pooled LevelItem rows in a scroll area, with a
 * cleared-count label and the mode name. Rows are created up front in Awake and topped up in SetUI
 * when a package has more levels. SetUI runs on every entry and after a popup is closed with BACK,
 * so the counts stay current. Tapping a level turns the page and changes to PlayScene.
 */
using System;
using UnityEngine;
using PriveLio;
using PriveLio.Flux;
using SeltaVex;
using Data;

public class PackageSceneHandler : MonoBehaviour, IGameScene, IHandlerBase
{
	public Transform container;
	public tk2dUIScrollableArea scrollView;
	public tk2dTextMesh mode;
	public tk2dTextMesh clearCountText;
    public tk2dTextMesh trickTitle;
	public tk2dSprite board;
	public tk2dSprite trick;
	public tk2dSprite mask;
	public PageEffect pageEffect;

	private float levelItemHeight = 100f;
	private float visibleAreaLength = 620f;
	
	private Vector3 nextLocation;
	private System.Collections.Generic.List<LevelItem> levelItems = new System.Collections.Generic.List<LevelItem>();
	/// <summary>
	/// Number of rows pulled from the pool in Awake before any package is shown.
	/// </summary>
	private int preparePackageCount = 32;

	private void Awake()
	{
		if(Director.ratio > 1.6 ){
			board.spriteName = "board";
			trick.spriteName = "board";
			mask.spriteName = "mask";
			
		}else{
			board.spriteName = "board_640x960";
			trick.spriteName = "board_640x960";
			mask.spriteName = "mask_640x960";
		}

		if (levelItems.Count < preparePackageCount)
		{
			CreateLevelItem(preparePackageCount - levelItems.Count);
		}

	}

	public void DoDataExchange()
	{
	}
	
	public void OnEnterScene (object param)
	{
		// Coming from MainScene plays the next-page effect; every other source, PlayScene
		// included, plays the plain page-in.
		if((string)param == "MainScene")
		{
			pageEffect.ShowNextPageInEffect();
		}
		else if((string)param == "PlayScene")
		{
			pageEffect.ShowPageInEffect(null);
		}
		else
		{
			pageEffect.ShowPageInEffect(null);
		}
		SetUI();
    }

    private void OnEscape()
    {
		Sound.Play("page");
		Scene.Back();
    }

    private void OnClickBack()
    {
		Sound.Play("page");
        Scene.Back();
    }

	private void OnClickLevelItem () {
        trickTitle.text = DataContainer<Root>.Data.currentLevel.display;
        trickTitle.Commit();
        pageEffect.ShowPageOutEffect(() => {
            Scene.ChangeTo("PlayScene");    
        });
    }
	
	public void OnLeaveScene ()
	{
	}

	private void SetUI ()
	{
		int clearCount = 0;

		scrollView.VisibleAreaLength = visibleAreaLength;
		// Rows start at y -55 and step down 100 each, so level 0 sits at -55, level 1 at -155 and
		// level 2 at -255.
		nextLocation = new Vector3(0, -55, -1);
        Level[] levels = DataContainer<Root>.Data.currentPackage.levels;
        int length = levels.Length;

        // When the pool already holds more rows than there are levels, the count is negative and
        // nothing is created.
        CreateLevelItem(length - levelItems.Count);

		for (int i = 0; i < length; i++)
		{
            levelItems[i].SetData(levels[i]);
			levelItems[i].transform.localPosition = nextLocation;
			nextLocation.y -= levelItemHeight;
            if (levels[i].record.IsClear == true)
			{
				clearCount += 1;
			}
		}

		clearCountText.text = string.Format("{0}/{1}", clearCount, length);
		clearCountText.Commit();
		
		// Content length matches the row stack: 40 levels give 4000 units to scroll over.
		scrollView.ContentLength = length * levelItemHeight;
        mode.text = DataContainer<Root>.Data.currentPackage.mode.ToUpper();
		mode.Commit();
	}

	private void CreateLevelItem (int count)
	{
		for (int i = 0; i < count; i++)
		{
			LevelItem levelItem = BMPool.GetItem<LevelItem>("LevelItem", container);
			levelItems.Add(levelItem);
		}
	}

	private float GetBannerHeight ()
	{
		float height = 0.0f;
		// Without a running ad manager the banner height is 0; otherwise the pixel height is
		// converted to world units for the main camera.
		if (PriveLio.Context.AdManager.Running)
		{
			height = BMTool.ConvertPixelToWorldLength(Camera.main, AdManager.GetBannerHeightInPixel());
		}
		return height;
	}

	private void OnClosePopup( QUIZ_CLOSE_TYPE type ) {
		switch (type) {
			case QUIZ_CLOSE_TYPE.BACK :
				Scene.ClosePopup(Scene.CurrentPopup().name);
				SetUI();
			break;
		}
	}
}
