/*
 * Produces the game's data file from tables written into the code: mode names, then level names,
 * word lists with verses and quiz questions, each kept as a flat array of six levels. Main walks
 * packages and levels and picks each level's entries by the flat index p * 2 + l. It lets
 * MakeQuestion turn every word list into a board through WordBank at the package's difficulty.
 * Every record gets a string key chained from its package key, such as "data.hard.level1" or
 * "data.easy.quiz0". The assembled Root is written with DataBuilder to the path in the first
 * argument, or to the default path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Data;

/// <summary>
/// Builds the game data (packages easy, normal and hard, two levels each, each level with two
/// word-search boards made by WordBank and a two-question quiz) and writes it with DataBuilder to
/// the path given, by default Resources/data.bytes. Verses are from the King James Version.
/// </summary>
public static class Program
{
	/// <summary>
	/// The order here matters. Index p becomes the package's num, the number cast to
	/// WordBank.DIFFICULTY for its boards, and part of every key, so easy is package 0 and hard is
	/// package 2.
	/// </summary>
	private static readonly string[] modes = { "easy", "normal", "hard" };

	// Per level, in package order: its name, its two questions' words and its quiz.
	private static readonly string[] displays = { "Creation", "Noah's Ark", "Exodus", "King David", "Life of Jesus", "The Apostles" };

	/// <summary>
	/// Indexed as [level][question][word]: six levels of two questions each, and a question holds
	/// four to six words. Each question's list becomes its own board, so LIGHT can appear in both
	/// Creation's first question and Life of Jesus's second without sharing a grid.
	/// </summary>
	private static readonly Word[][][] words =
	{
		new Word[][]
		{
			new Word[]
			{
				W("LIGHT", "And God said, Let there be light: and there was light. (Genesis 1:3)"),
				W("HEAVEN", "In the beginning God created the heaven and the earth. (Genesis 1:1)"),
				W("EARTH", "The earth is the LORD'S, and the fulness thereof. (Psalm 24:1)"),
				W("WATERS", "And the Spirit of God moved upon the face of the waters. (Genesis 1:2)"),
			},
			new Word[]
			{
				W("GARDEN", "And the LORD God planted a garden eastward in Eden. (Genesis 2:8)"),
				W("ADAM", "And the LORD God called unto Adam, and said unto him, Where art thou? (Genesis 3:9)"),
				W("EVE", "And Adam called his wife's name Eve; because she was the mother of all living. (Genesis 3:20)"),
				W("TREE", "The tree of life also in the midst of the garden. (Genesis 2:9)"),
				W("SERPENT", "Now the serpent was more subtil than any beast of the field. (Genesis 3:1)"),
			},
		},
		new Word[][]
		{
			new Word[]
			{
				W("NOAH", "But Noah found grace in the eyes of the LORD. (Genesis 6:8)"),
				W("ARK", "Make thee an ark of gopher wood. (Genesis 6:14)"),
				W("FLOOD", "And the flood was forty days upon the earth. (Genesis 7:17)"),
				W("RAIN", "And the rain was upon the earth forty days and forty nights. (Genesis 7:12)"),
				W("DOVE", "Also he sent forth a dove from him, to see if the waters were abated. (Genesis 8:8)"),
			},
			new Word[]
			{
				W("BOW", "I do set my bow in the cloud. (Genesis 9:13)"),
				W("CLOUD", "When I bring a cloud over the earth, that the bow shall be seen in the cloud. (Genesis 9:14)"),
				W("COVENANT", "And I will establish my covenant with you. (Genesis 9:11)"),
				W("RAVEN", "And he sent forth a raven, which went forth to and fro. (Genesis 8:7)"),
				W("OLIVE", "And, lo, in her mouth was an olive leaf pluckt off. (Genesis 8:11)"),
			},
		},
		new Word[][]
		{
			new Word[]
			{
				W("MOSES", "And Moses said unto God, Who am I, that I should go unto Pharaoh? (Exodus 3:11)"),
				W("EGYPT", "I am the LORD thy God, which have brought thee out of the land of Egypt. (Exodus 20:2)"),
				W("PHARAOH", "Moses and Aaron went in, and told Pharaoh, Thus saith the LORD God of Israel, Let my people go. (Exodus 5:1)"),
				W("BUSH", "The angel of the LORD appeared unto him in a flame of fire out of the midst of a bush. (Exodus 3:2)"),
				W("MANNA", "And the house of Israel called the name thereof Manna. (Exodus 16:31)"),
			},
			new Word[]
			{
				W("SEA", "And Moses stretched out his hand over the sea. (Exodus 14:21)"),
				W("SINAI", "And mount Sinai was altogether on a smoke. (Exodus 19:18)"),
				W("AARON", "Is not Aaron the Levite thy brother? I know that he can speak well. (Exodus 4:14)"),
				W("PASSOVER", "It is the LORD'S passover. (Exodus 12:11)"),
				W("LAMB", "Your lamb shall be without blemish, a male of the first year. (Exodus 12:5)"),
			},
		},
		new Word[][]
		{
			new Word[]
			{
				W("DAVID", "And the Spirit of the LORD came upon David from that day forward. (1 Samuel 16:13)"),
				W("GOLIATH", "There went out a champion out of the camp of the Philistines, named Goliath. (1 Samuel 17:4)"),
				W("SLING", "So David prevailed over the Philistine with a sling and with a stone. (1 Samuel 17:50)"),
				W("STONE", "And David put his hand in his bag, and took thence a stone, and slang it. (1 Samuel 17:49)"),
				W("SAUL", "Saul hath slain his thousands, and David his ten thousands. (1 Samuel 18:7)"),
			},
			new Word[]
			{
				W("HARP", "David took an harp, and played with his hand. (1 Samuel 16:23)"),
				W("SHEPHERD", "The LORD is my shepherd; I shall not want. (Psalm 23:1)"),
				W("KING", "And they anointed David king over Israel. (2 Samuel 5:3)"),
				W("LION", "The LORD that delivered me out of the paw of the lion. (1 Samuel 17:37)"),
				W("SHEEP", "Thy servant kept his father's sheep. (1 Samuel 17:34)"),
			},
		},
		new Word[][]
		{
			new Word[]
			{
				W("JESUS", "Thou shalt call his name JESUS: for he shall save his people from their sins. (Matthew 1:21)"),
				W("MANGER", "And laid him in a manger; because there was no room for them in the inn. (Luke 2:7)"),
				W("STAR", "For we have seen his star in the east, and are come to worship him. (Matthew 2:2)"),
				W("JORDAN", "Then cometh Jesus from Galilee to Jordan unto John, to be baptized of him. (Matthew 3:13)"),
				W("WORLD", "For God so loved the world, that he gave his only begotten Son. (John 3:16)"),
			},
			new Word[]
			{
				W("BREAD", "I am the bread of life. (John 6:35)"),
				W("WINE", "The ruler of the feast had tasted the water that was made wine. (John 2:9)"),
				W("LIGHT", "I am the light of the world. (John 8:12)"),
				W("PEACE", "Peace I leave with you, my peace I give unto you. (John 14:27)"),
				W("TRUTH", "I am the way, the truth, and the life. (John 14:6)"),
				W("VINE", "I am the vine, ye are the branches. (John 15:5)"),
			},
		},
		new Word[][]
		{
			new Word[]
			{
				W("PAUL", "Paul, a servant of Jesus Christ, called to be an apostle. (Romans 1:1)"),
				W("PETER", "Thou art Peter, and upon this rock I will build my church. (Matthew 16:18)"),
				W("FAITH", "Now faith is the substance of things hoped for, the evidence of things not seen. (Hebrews 11:1)"),
				W("HOPE", "And now abideth faith, hope, charity, these three. (1 Corinthians 13:13)"),
				W("CHARITY", "Charity suffereth long, and is kind. (1 Corinthians 13:4)"),
				W("GOSPEL", "For I am not ashamed of the gospel of Christ. (Romans 1:16)"),
			},
			new Word[]
			{
				W("DAMASCUS", "And as he journeyed, he came near Damascus. (Acts 9:3)"),
				W("SPIRIT", "Walk in the Spirit, and ye shall not fulfil the lust of the flesh. (Galatians 5:16)"),
				W("JOY", "But the fruit of the Spirit is love, joy, peace. (Galatians 5:22)"),
				W("GRACE", "For by grace are ye saved through faith. (Ephesians 2:8)"),
				W("ARMOUR", "Put on the whole armour of God. (Ephesians 6:11)"),
				W("CROWN", "Henceforth there is laid up for me a crown of righteousness. (2 Timothy 4:8)"),
			},
		},
	};

	/// <summary>
	/// One two-question quiz per level, in the same flat level order. Q takes the answer first and
	/// then the choices. The answer text is repeated among the choices at a position that varies,
	/// for example index 0 for Light and index 2 for Adam.
	/// </summary>
	private static readonly QuizQuestion[][] quizzes =
	{
		new QuizQuestion[]
		{
			Q("What did God make on the first day?", "Light", "Light", "Stars", "Fish", "Man"),
			Q("Who was the first man?", "Adam", "Noah", "Abraham", "Adam", "Moses"),
		},
		new QuizQuestion[]
		{
			Q("How many days and nights did it rain?", "Forty", "Seven", "Twelve", "Forty", "Hundred"),
			Q("What did the dove bring back to Noah?", "An olive leaf", "A fig", "A stone", "A fish", "An olive leaf"),
		},
		new QuizQuestion[]
		{
			Q("From what did God speak to Moses in a flame of fire?", "A bush", "A cloud", "A bush", "A rock", "A tent"),
			Q("What bread did God send from heaven to Israel?", "Manna", "Figs", "Honey", "Manna", "Grapes"),
		},
		new QuizQuestion[]
		{
			Q("Whom did David defeat with a sling and a stone?", "Goliath", "Goliath", "Saul", "Samson", "Pharaoh"),
			Q("What did David play before Saul?", "A harp", "A trumpet", "A drum", "A harp", "A flute"),
		},
		new QuizQuestion[]
		{
			Q("Where was the baby Jesus laid?", "A manger", "A palace", "A boat", "A temple", "A manger"),
			Q("In which river was Jesus baptized?", "Jordan", "Nile", "Jordan", "Euphrates", "Tigris"),
		},
		new QuizQuestion[]
		{
			Q("Which city was Paul near when a light shone from heaven?", "Damascus", "Rome", "Athens", "Damascus", "Corinth"),
			Q("Which is the greatest: faith, hope or charity?", "Charity", "Faith", "Hope", "Charity", "Patience"),
		},
	};

	public static void Main(string[] args)
	{
		// With no argument, the default path is taken relative to the current working directory.
		// Arguments after the first are ignored.
		string path = args.Length > 0 ? args[0] : "Resources/data.bytes";
		Package[] packages = new Package[modes.Length];
		// The loops hard-code two levels and two quizzes per package. So displays, words and
		// quizzes must each hold modes.Length * 2 entries, or n runs past their ends.
		for (int p = 0; p < packages.Length; p++)
		{
			Package package = new Package { num = p, mode = modes[p], key = "data." + modes[p], levels = new Level[2], quizs = new Quiz[2] };
			for (int l = 0; l < 2; l++)
			{
				// Flattens package and level into the table index. For example, p = 1 and l = 0
				// give n = 2, which picks Exodus, its two word lists and its quiz; p = 2 and l = 1
				// give 5, the last entry.
				int n = p * 2 + l;
				// Level keys chain from the package key, for example data.normal.level0 for p = 1
				// and l = 0. The quiz filled in beside it gets data.normal.quiz0 and reads the
				// same n.
				Level level = new Level { num = l, display = displays[n], key = package.key + ".level" + l, questions = new Question[2] };
				for (int q = 0; q < 2; q++)
				{
					// Both questions of a level use the package's difficulty, the enum value
					// numbered p.
					level.questions[q] = MakeQuestion(words[n][q], (WordBank.DIFFICULTY)p);
				}
				package.levels[l] = level;
				package.quizs[l] = new Quiz { num = l, questions = quizzes[n], key = package.key + ".quiz" + l };
			}
			packages[p] = package;
		}
		// Options and SaveData carry only their keys. Nothing else in them is set here.
		Root root = new Root { options = new Options { key = "data.options" }, packages = packages, saveData = new SaveData { key = "data.saveData" } };
		// Creates the parent folder of the full path first, because File.Create fails when the
		// folder is missing; nothing happens if the folder already exists. File.Create then
		// replaces any file already at the path.
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
		using (FileStream file = File.Create(path))
		{
			// The using block closes the file after Serialize and before the confirmation line is
			// printed.
			new DataBuilder().Serialize(file, root);
		}
		Console.WriteLine("Wrote " + path);
	}

	/// <summary>
	/// Builds one board from one word list. Each word is keyed by its position, 0 to n-1, so a key
	/// matches the index of the same Word in the array stored with the board. Add never meets a
	/// duplicate key, even when two words are equal, because the keys are positions.
	/// </summary>
	private static Question MakeQuestion(Word[] words, WordBank.DIFFICULTY difficulty)
	{
		Dictionary<int, string> keyed = new Dictionary<int, string>();
		for (int i = 0; i < words.Length; i++)
		{
			keyed.Add(i, words[i].word);
		}
		// The generated grid is assigned to bank.grid before Changeascii and GetAnswer are called.
		// Both results go into the Question together with the original Word array.
		WordBank bank = new WordBank(keyed, difficulty, true);
		bank.grid = bank.Generate();
		return new Question { board = bank.Changeascii(), words = words, answer = bank.GetAnswer() };
	}

	/// <summary>
	/// Pairs a search word with its verse text.
	/// </summary>
	private static Word W(string word, string phrase)
	{
		return new Word { word = word, phrase = phrase };
	}

	/// <summary>
	/// Every string after the answer becomes a choice. Nothing checks that the answer is among
	/// them.
	/// </summary>
	private static QuizQuestion Q(string question, string answer, params string[] examples)
	{
		return new QuizQuestion { question = question, answer = answer, examples = examples };
	}
}
