/*
 * Startup MonoBehaviour. Awake initializes the platform layer, logs the load start, configures
 * scene transitions, warms the Letter and LevelItem pools, and stores the screen size read from
 * the tk2d camera in static fields. Start clears the pause flag and runs ads unless
 * UncleBill.IsRich is true. It then shows the GDPR dialog for EU users who have not agreed, and
 * only after that picks the first scene from the saved progress.
 */
using UnityEngine;
using PriveLio;


public class Director : MonoBehaviour
{
	public static float screenWidth;
	public static float screenHeight;
	public static float ratio;


	private void Awake()
	{
		PriveLio.Platform.Init();

		//DWATT start time log
		DWATTHelper.logEvent("CustomTime", "Loading", Time.realtimeSinceStartup.ToString());
		
		Scene.EnableAndroidEscapeEvent = true;
		Scene.TransitionName = "Delay";
		Scene.SceneChangeTime = 0f;
		
		// Each GetItem here is matched by an Abandon in the loops below: one Letter per grid cell
		// and 32 LevelItems.
		for (int i=0; i<WordSearchManager.GRID_WIDTH*WordSearchManager.GRID_HEIGHT; i++)
		{
			BMPool.GetItem<Letter>("Letter", transform);
		}
		
		for (int i=0; i<32; i++)
		{
			BMPool.GetItem<LevelItem>("LevelItem", transform);
		}
		
		foreach(GameObject item in BMPool.GetUsingItems("Letter"))
		{
			BMPool.Abandon(item);
		}
		
		foreach(GameObject item in BMPool.GetUsingItems("LevelItem"))
		{
			BMPool.Abandon(item);
		}

		PackageHelper.Init();
		
		tk2dCamera mainCamera = Camera.main.GetComponent<tk2dCamera>();
		
		screenWidth = mainCamera.ScreenExtents.width;
		screenHeight = mainCamera.ScreenExtents.height;
		// Height over width; for example, 960/640 = 1.5, and the popups compare this value with
		// 1.6 to pick a board sprite.
		ratio = screenHeight / screenWidth;
	}

	private void Start()
	{
		PlayerPrefs.SetInt("PAUSE", 0);		//게임 Start 할 때 Pause 0으로 초기화.
		PlayerPrefs.Save();

		if(!PriveLio.Store.UncleBill.IsRich)
			PriveLio.Context.AdManager.Run(AdManagerMode.Banner | AdManagerMode.Interstitial | AdManagerMode.Video);

		if(BMGDPR.IsEU() && !PriveLio.Platform.IsGDPRAgreed)
			BMGDPR.ShowGDPR(null, delegate(bool result)
			{
				ChangeScene();
			});
		else
			ChangeScene();
	}

	/// <summary>
	/// All three saved indices must be set; -1 in any of them means there is no game to resume.
	/// </summary>
	private bool HasSavedGame()
	{
		if( DataContainer<Data.Root>.Data.saveData.record.lastPackageNum == -1 )
			return false;
		
        if( DataContainer<Data.Root>.Data.saveData.record.lastLevelNum == -1 )
			return false;
		
		if( DataContainer<Data.Root>.Data.saveData.record.lastQuestion == -1 )
			return false;
		
		return true;
	}
	
	private void ChangeScene()
	{
		if(HasSavedGame())
		{
			Scene.AddHistory("MainScene");
			Scene.AddHistory("PackageScene");
			Scene.ChangeTo("PlayScene");
			return;
		}
		
		Scene.ChangeTo("MainScene");
	}
}
