/*
 * Shows one level entry in a list: its name, number, best time and stars from the bound Level. On
 * click it makes that level current, resets the saved resume position and notifies the package
 * scene.
 */
using UnityEngine;
using Data;

public class LevelItem : BMRecycler
{
	public tk2dTextMesh levelName;
	public tk2dTextMesh bestTime;
	public tk2dTextMesh levelNum;
	public GameObject star;
	public GameObject[] stars;

	byte[] color = new byte[] {255, 255, 255};

	Level data;


	BoxCollider boxCol;

	Vector3 initQuizPosition;


	void Awake ()
	{
		boxCol = transform.Find ("Bg").GetComponent<BoxCollider> ();
	}

	public void SetData (Level _data)
	{
		data = _data;
		DoDataExchange ();
		
	}

	public void DoDataExchange ()
	{
		levelName.text = data.display.ToUpper ();
		levelName.Commit ();
		// num is zero-based, so level 0 shows as 1.
		levelNum.text = string.Format ("{0}", (data.num+1));
		levelNum.Commit ();
		

		if (data.record.BestTime > 0) {
			// Best time in seconds becomes minutes:seconds, truncated to whole seconds, so 125.7
			// shows as Best Time 02:05.
			bestTime.text = string.Format ("Best Time {0}:{1}", ((int)data.record.BestTime / 60).ToString ("00"), ((int)data.record.BestTime % 60).ToString ("00"));
		} else {
			bestTime.text = string.Empty;
		}
		bestTime.Commit ();
		if (data.record.IsClear) {
			star.SetActive(true);
			SetStar();
		} else {
			star.SetActive(false);
		}
	}

	void SetStar ()
	{

		// A cleared level lights at least one star, so starCount 0 lights one and any count above
		// 3 lights all three.
		int count = Mathf.Max (data.record.starCount, 1);
	
		for (int i=0; i<3; i++) {
			if (i < count) {
				stars [i].GetComponent<Renderer> ().enabled = true;
			} else {
				stars [i].GetComponent<Renderer> ().enabled = false;
			}
		}

	}
	


	void OnClick_Self (tk2dUIItem obj)
	{
		Sound.Play("page");
		DataContainer<Data.Root>.Data.currentLevel = data;
		DataContainer<Data.Root>.Data.currentLevel.SaveContext();

		DataContainer<Data.Root>.Data.saveData.record.lastPackageNum = -1;
		DataContainer<Data.Root>.Data.saveData.record.lastLevelNum = -1;
		DataContainer<Data.Root>.Data.saveData.record.lastQuestion = -1;
		DataContainer<Data.Root>.Data.saveData.SaveContext ();
		
		Scene.SendMessage<PackageSceneHandler>("OnClickLevelItem");


	}
}
