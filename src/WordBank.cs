using System;
using System.Collections.Generic;

/// <summary>
/// Makes a GRID_WIDTH x GRID_HEIGHT word-search board (row-major) holding the given words, each in
/// a straight line of its own cells, in the directions the difficulty allows. Every word must fit
/// in a row or column. Cells are compared as they are, so the words should be in upper case like
/// the random letters.
/// </summary>
public class WordBank
{
	public enum DIFFICULTY
	{
		EASY,
		NORMAL,
		HARD
	}

	// Column and row steps: across, down, then the two diagonals, then each of those backward.
	private static readonly int[,] steps = { { 1, 0 }, { 0, 1 }, { 1, 1 }, { 1, -1 }, { -1, 0 }, { 0, -1 }, { -1, -1 }, { -1, 1 } };

	public char[] grid;

	private Dictionary<int, string> words;
	private int directionCount;
	private bool fillEmpty;
	private byte[][] answer;
	private Random random = new Random();

	/// <param name="fillEmpty">true fills the cells no word uses with random letters; false leaves
	/// them '.', which shows the layout.</param>
	public WordBank(Dictionary<int, string> words, DIFFICULTY difficulty, bool fillEmpty)
	{
		this.words = words;
		this.fillEmpty = fillEmpty;
		directionCount = difficulty == DIFFICULTY.EASY ? 2 : difficulty == DIFFICULTY.NORMAL ? 4 : 8;
	}

	/// <summary>
	/// Places the words (keys 0 to Count-1) at random; when one finds no room, starts over.
	/// </summary>
	public char[] Generate()
	{
		int width = WordSearchManager.GRID_WIDTH;
		int height = WordSearchManager.GRID_HEIGHT;
		int placed;
		do
		{
			grid = new char[width * height];
			answer = new byte[words.Count][];
			placed = 0;
			while (placed < words.Count && Place(placed, words[placed], width, height))
			{
				placed++;
			}
		}
		while (placed < words.Count);
		for (int i = 0; i < grid.Length; i++)
		{
			if (grid[i] == '\0')
			{
				grid[i] = fillEmpty ? (char)('A' + random.Next(26)) : '.';
			}
		}
		return grid;
	}

	private bool Place(int index, string word, int width, int height)
	{
		for (int attempt = 0; attempt < 200; attempt++)
		{
			int d = random.Next(directionCount);
			int dx = steps[d, 0];
			int dy = steps[d, 1];
			int x = random.Next(width);
			int y = random.Next(height);
			int endX = x + dx * (word.Length - 1);
			int endY = y + dy * (word.Length - 1);
			if (endX < 0 || endX >= width || endY < 0 || endY >= height)
			{
				continue;
			}
			bool free = true;
			for (int i = 0; i < word.Length && free; i++)
			{
				free = grid[(y + dy * i) * width + x + dx * i] == '\0';
			}
			if (!free)
			{
				continue;
			}
			for (int i = 0; i < word.Length; i++)
			{
				grid[(y + dy * i) * width + x + dx * i] = word[i];
			}
			answer[index] = new byte[] { (byte)(y * width + x), (byte)(endY * width + endX) };
			return true;
		}
		return false;
	}

	/// <summary>
	/// The board as one ASCII byte a cell.
	/// </summary>
	public byte[] Changeascii()
	{
		byte[] board = new byte[grid.Length];
		for (int i = 0; i < grid.Length; i++)
		{
			board[i] = (byte)grid[i];
		}
		return board;
	}

	/// <summary>
	/// Per word: the grid index of its first letter, then of its last.
	/// </summary>
	public byte[][] GetAnswer()
	{
		return answer;
	}
}
