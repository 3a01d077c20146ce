using UnityEngine;

namespace Data
{
	public class Package
	{
		public int num;
		public string mode;
		public Level[] levels;
		public Quiz[] quizs;
		public string key;

		/// <summary>
		/// A package has no player state of its own (its levels and quizzes keep theirs), so this
		/// only flushes PlayerPrefs.
		/// </summary>
		public void SaveContext()
		{
			PlayerPrefs.Save();
		}
	}

	public class Level : Keyed<Level.Record>
	{
		public class Record
		{
			public float BestTime;
			public bool IsClear;
			public int starCount;
			public int currentQuestion = -1;
		}

		public int num;
		public string display;
		public byte[] color;
		public Question[] questions;

		public Record record { get { return State; } }

		/// <summary>
		/// The question last played, -1 before the first game. A value past the last question
		/// becomes 0, so the game after the last question plays the first again.
		/// </summary>
		public int currentQuestion
		{
			get { return State.currentQuestion; }
			set { State.currentQuestion = value < questions.Length ? value : 0; }
		}
	}

	public class Question
	{
		public byte[] board;
		public Word[] words;
		public byte[][] answer;
	}

	public class Quiz : Keyed<Quiz.Progress>
	{
		public class Progress
		{
			public int CurrentQuestion;
			public bool IsClear;
		}

		public int num;
		public QuizQuestion[] questions;

		/// <summary>
		/// The question to ask next; a value past the last question becomes 0.
		/// </summary>
		public int CurrentQuestion
		{
			get { return State.CurrentQuestion; }
			set { State.CurrentQuestion = value < questions.Length ? value : 0; }
		}

		public bool IsClear
		{
			get { return State.IsClear; }
			set { State.IsClear = value; }
		}
	}

	public class QuizQuestion
	{
		public string question;
		public string[] examples;
		public string answer;
	}

	public class Word
	{
		public string word;
		public string phrase;
	}
}
