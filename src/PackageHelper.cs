/*
 * Sorts the loaded puzzle packages by mode and selects the current package and level. Init runs
 * once. SetPackage fills the easy, normal and hard slots, then the saved record's package and
 * level numbers pick currentPackage and currentLevel. The getters return null until Init has run.
 */
using UnityEngine;

public static class PackageHelper
{
	private static Data.Package easyPackage = null;
	private static Data.Package normalPackage = null;
	private static Data.Package hardPackage = null;

	static bool initialized = false;
	public static void Init()
	{
		if (initialized) return;
		SetPackage ();

		int packageIndex = DataContainer<Data.Root>.Data.options.record.currentPackageNum;
		int levelIndex = DataContainer<Data.Root>.Data.options.record.currentLevelNum;

		// The saved indices are used as they are, so they must lie within packages and within that
		// package's levels.
		DataContainer<Data.Root>.Data.currentPackage = DataContainer<Data.Root>.Data.packages [packageIndex];
		DataContainer<Data.Root>.Data.currentLevel = DataContainer<Data.Root>.Data.currentPackage.levels[levelIndex];
		initialized = true;
	}

	private static void SetPackage()
	{
		Data.Package[] packages = DataContainer<Data.Root>.Data.packages;
		int cnt = packages.Length;

		for (int i = 0; i < cnt; i++)
		{
			// Any mode other than "easy" or "normal" goes to the hard slot. When two packages
			// share a slot, the later one wins.
			if (packages [i].mode == "easy")
			{
				easyPackage = packages [i];
			} 
			else if (packages [i].mode == "normal")
			{
				normalPackage = packages [i];
			} 
			else 
			{
				hardPackage = packages [i];
			}
		}
	}

	public static PUZZLE_MODE ConvertStringToPuzzleMode(string mode)
	{
		// Same fallback: any unknown mode maps to HARD.
		if (mode == "easy") {
			return PUZZLE_MODE.EASY;
		} else if (mode == "normal") {
			return PUZZLE_MODE.NORMAL;
		} else {
			return PUZZLE_MODE.HARD;
		}
	}

	public static Data.Package GetEasyPackage()
	{
		return easyPackage;
	}

	public static Data.Package GetNormalPackage()
	{
		return normalPackage;
	}

	public static Data.Package GetHardPackage()
	{
		return hardPackage;
	}

	public static Color GetCurrentPackageColor()
	{
		return new Color(125f / 255f, 38f / 255f, 1f / 255f);
		
	}

	public static Color GetPackageColor(PUZZLE_MODE mode)
	{
		return new Color(125f / 255f, 38f / 255f, 1f / 255f);
		
	}

	public static tk2dFontData GetFontData(string fontName)
	{
		return Resources.Load<tk2dFontData>(fontName);
	}
}
