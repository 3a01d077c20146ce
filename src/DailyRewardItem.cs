/*
 * Shows one daily reward by writing "Day N" and "xN" into its two text meshes once, at Start.
 */
using UnityEngine;

public class DailyRewardItem : MonoBehaviour
{
	public int day = 1;
	public int count = 10;
	public tk2dTextMesh dayText = null;
	public tk2dTextMesh upCountText = null;

	// Use this for initialization
	void Start ()
	{
		SetData();
	}

	void SetData()
	{
		dayText.text = string.Format("Day {0}", day);
		dayText.Commit();

		upCountText.text = string.Format("x{0}", count);
		upCountText.Commit();
	}
}
