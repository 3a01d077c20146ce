namespace Data
{
	public class Root
	{
		public Options options;
		public Package[] packages;
		public SaveData saveData;

		// Where the player is; not part of the data file.
		public Package currentPackage;
		public Level currentLevel;
	}

	public class Options : Keyed<Options.Record>
	{
		public class Record
		{
			public int currentPackageNum;
			public int currentLevelNum;
			public bool isFirstEasyMode = true;
			public bool isFirstNormalMode = true;
			public bool isFirstHardMode = true;
			public bool isFirstQuiz = true;
			public bool isFirstPlay = true;
		}

		public Record record { get { return State; } }
	}

	/// <summary>
	/// The unfinished puzzle to resume; -1 in the last* numbers means there is none.
	/// </summary>
	public class SaveData : Keyed<SaveData.Record>
	{
		public class Record
		{
			public int lastPackageNum = -1;
			public int lastLevelNum = -1;
			public int lastQuestion = -1;
			public float timer;
			public int[] searchedKeywordIndexs = new int[0];
		}

		public Record record { get { return State; } }
	}
}
