/*
 * Holds the state of one word search round in static fields shared by every caller: the letter
 * cells, the solution words, their answer data and the words found so far. NewGame advances the
 * current level to its next question and loads it, while LoadSavedGame rebuilds the same state
 * from the save record; one of them has to run before CheckLetterSolution. A selection is matched
 * forward and then backward against the solution, and each new match raises the change callbacks
 * and marks its letters. GameClear compares the found and solution counts to record the clear.
 * SaveJsonFile regenerates every package's boards through WordBank and writes them as JSON.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;
using Data;

public class WordSearchManager : MonoBehaviour
{
	// Message Delegates
	public static System.Action<float> onChangeTimer;
	public static System.Action<float> onGameClear;
	
	// received keyword Check
	public static System.Action<int[], string> onChangeChecked;
	public static System.Action<int> onSolutionKeywordChecked;

	private static WordSearchManager wordSearchManager;
	public static float timer = 0.0f;

	public static int GRID_WIDTH = 8;
	public static int GRID_HEIGHT = 8;

	// Letter Cell의 ascii data를 관리하고 있다.
	public static List<LetterData> letters = new List<LetterData>();
	/// <summary>
	/// Solution words keyed by their position in the question, 0 to Count-1; IsContainSolution and
	/// SolutionKeywordChecked index it over that range.
	/// </summary>
	public static Dictionary<int, Word> solution = new Dictionary<int, Word>();
	public static Dictionary<int, byte[]> answer = new Dictionary<int, byte[]>();
	/// <summary>
	/// Found words keyed by the running checkedIndex; only the values and the count are read.
	/// </summary>
	public static Dictionary<int, string> checkedKeyword = new Dictionary<int, string>();
	public static List<int> searchedKeywordIndexs = new List<int>();

    public static List<string> board = new List<string>();

	/// <summary>
	/// Never reset here, so keys keep growing across rounds and stay unique within checkedKeyword.
	/// </summary>
	private static int checkedIndex = 0;

	public static float Timer
	{
		get { return timer; }
		// Listeners hear of a change only when the value differs; writing the timer field
		// directly, as NewGame and LoadSavedGame do, raises no callback.
		set {
			if (timer != value) {
				timer = value;
				if (onChangeTimer != null) {
					onChangeTimer(timer);
				}
			}
		}
	}

    public static void NewGame()
    {
        // 기존 정보 초기화
        letters.Clear();
        solution.Clear();
        answer.Clear();
        checkedKeyword.Clear();
        board.Clear();
		searchedKeywordIndexs.Clear();
        timer = 0.0f;
        // The question counter is advanced before it is read, so a stored value of n loads
        // question n+1, and the level is saved with the new value.
        DataContainer<Root>.Data.currentLevel.currentQuestion += 1;
        DataContainer<Root>.Data.currentLevel.SaveContext();

		int curQuestion = DataContainer<Root>.Data.currentLevel.currentQuestion;
        Word[] words = DataContainer<Root>.Data.currentLevel.questions[curQuestion].words;
        byte[][] answers = DataContainer<Root>.Data.currentLevel.questions[curQuestion].answer;

        for (int i = 0; i < words.Length; i++)
        {
            solution.Add(i, words[i]);
        }

        for (int i = 0; i < answers.Length; i++)
        {
            answer.Add(i, answers[i]);
        }

        for (int i = 0; i < DataContainer<Root>.Data.currentLevel.questions[curQuestion].board.Length; i++)
        {
            byte item = DataContainer<Root>.Data.currentLevel.questions[curQuestion].board[i];
            // Each board byte becomes a one-character letter cell whose index is its position in
            // the board array.
            LetterData letter = new LetterData(Convert.ToChar(item).ToString(), i);
            letters.Add(letter);
        }
    }

    public static void LoadSavedGame()
    {
        // 기존 정보 초기화
        letters.Clear();
        solution.Clear();
        answer.Clear();
        checkedKeyword.Clear();
        board.Clear();
        searchedKeywordIndexs.Clear();

        // The saved package and level numbers are used directly as array indices, and the question
        // index is restored without the increment that NewGame applies.
        DataContainer<Root>.Data.currentPackage = DataContainer<Root>.Data.packages[DataContainer<Root>.Data.saveData.record.lastPackageNum];
        DataContainer<Root>.Data.currentLevel = DataContainer<Root>.Data.currentPackage.levels[DataContainer<Root>.Data.saveData.record.lastLevelNum];
        DataContainer<Root>.Data.currentLevel.currentQuestion = DataContainer<Root>.Data.saveData.record.lastQuestion;
        DataContainer<Root>.Data.currentLevel.SaveContext();

        int curQuestion = DataContainer<Root>.Data.currentLevel.currentQuestion;
        Word[] words = DataContainer<Root>.Data.currentLevel.questions[curQuestion].words;
        byte[][] answers = DataContainer<Root>.Data.currentLevel.questions[curQuestion].answer;

        for (int i = 0; i < words.Length; i++)
        {
            solution.Add(i, words[i]);
        }

        for (int i = 0; i < answers.Length; i++)
        {
            answer.Add(i, answers[i]);
        }

		for (int i = 0; i < DataContainer<Root>.Data.currentLevel.questions[curQuestion].board.Length; i++)
		{
			byte item = DataContainer<Root>.Data.currentLevel.questions[curQuestion].board[i];
			LetterData letter = new LetterData(Convert.ToChar(item).ToString(), i);
			letters.Add(letter);
		}

        timer = DataContainer<Root>.Data.saveData.record.timer;

        // checkKeyword와 checkletter를 복원함.
        int[] savedCheckKeyword = DataContainer<Root>.Data.saveData.record.searchedKeywordIndexs;
        // Each saved index names a solution word; the index goes back into searchedKeywordIndexs
        // and the word's text into checkedKeyword, so GameClear's count comparison resumes where
        // it stopped.
        for (int i = 0, length = savedCheckKeyword.Length; i < length; i++)
        {
            checkedIndex += 1;
            Word word = words[savedCheckKeyword[i]];
            searchedKeywordIndexs.Add(savedCheckKeyword[i]);
            checkedKeyword.Add(checkedIndex, word.word);
        }
    }

    
    private static void SaveJsonFile( ) 
    {
        for (int j = 0; j < DataContainer<Root>.Data.packages.Length; j++) 
        {
			Package package = DataContainer<Root>.Data.packages[j];
			WordBank.DIFFICULTY difficulty;
			
			// Any mode other than "easy" or "normal" is generated as HARD.
			if(package.mode == "easy"){
				difficulty = WordBank.DIFFICULTY.EASY;
			}else if(package.mode == "normal"){
				difficulty = WordBank.DIFFICULTY.NORMAL;
			}else{
				difficulty = WordBank.DIFFICULTY.HARD;

			}
			List<Level> levelList = new List<Level>();
			
			for(int i = 0; i < package.levels.Length; i++) {
				Level level = package.levels[i];
				Level item = new Level();
				item.key = level.key;
				item.num = i;
				item.display = level.display;
				item.color = level.color;

				int len = level.questions.Length;
				item.questions = new Question[len];
				for(int j1 = 0; j1 < len; j1++)
				{
                    // GetKeyword adds every word to solution with Dictionary.Add, so solution must
                    // be emptied for each question, or the repeated keys would throw.
                    letters.Clear();
                    solution.Clear();
                    checkedKeyword.Clear();
                    board.Clear();
					Dictionary<int, string> words =  GetKeyword(j, i, j1);
					WordBank wordbank = new WordBank(words, difficulty, true);
					// The generated grid is converted into the board bytes and answer arrays
					// stored in the question; the word list is reused from the loaded package.
					wordbank.grid = wordbank.Generate();
					
					Question question = new Question();
					question.board = wordbank.Changeascii();
					question.words = package.levels[i].questions[j1].words;
					question.answer = wordbank.GetAnswer();
					item.questions[j1] = question;
                }
                levelList.Add(item);
            }
            Debug.Log("@@@@@@@@@@@@@ : " + package.mode);
            // Writes one file per package, named after its mode plus "_levels", holding all its
            // rebuilt levels.
            JsonFileSystem.Write(package.mode + "_levels", JsonWriter.Serialize(levelList.ToArray()));
            Debug.Log("endsave?");
        }
    }
   

    public static Dictionary<int, string> GetKeyword(int package, int level, int question)
    {
        Dictionary<int, string> words = new Dictionary<int, string>();
        int word_count = DataContainer<Root>.Data.packages[package].levels[level].questions[question].words.Length;
        Word[] questionWords =  DataContainer<Root>.Data.packages[package].levels[level].questions[question].words;
        for (int i = 0; i < word_count; i++)
        {
            Word worditem = questionWords[i];
            // Spaces are removed, so "ICE CREAM" is matched as "ICECREAM"; the stripped text goes
            // both into the returned dictionary and into solution.
            worditem.word = questionWords[i].word.Replace(" ", string.Empty);
            words.Add(i, worditem.word);
            solution.Add(i, worditem);
			
        }
        return words;
    }

    public static void CheckLetterSolution(int[] letterIndexs, bool isSync = false)
    {
        // 먼저 정방향 검사
        string checkKeyword = string.Empty;

        //이미 검사한 letter는 검색하지 않는다.
        int checkedCount = 0;
        for (int i = 0; i < letterIndexs.Length; i++)
        {
            // Letters already in a found word are counted, and the selection is skipped only when
            // every one is already checked, so a new word may share some letters with found ones.
            if (letters[letterIndexs[i]].IsChecked == true) checkedCount += 1;
            checkKeyword += letters[letterIndexs[i]].Text;
        }
        if (checkedCount == letterIndexs.Length) return;

        CheckedKeyword(checkKeyword, letterIndexs, isSync);
        // A forward match marks all selected letters as checked, so the reverse pass then returns
        // early. The reverse pass can only match when the forward text did not; for example, a
        // selection reading "TAC" finds "CAT".
        ReverseCheckLetterSolution(letterIndexs, isSync);
    }

    private static void ReverseCheckLetterSolution(int[] letterIndexs, bool isSync = false)
    {
        // 다음 역방향 검사
        string checkKeyword = string.Empty;

        //이미 검사한 letter는 검색하지 않는다.
        int checkedCount = 0;
        for (int i = letterIndexs.Length - 1; i >= 0; i--)
        {
            if (letters[letterIndexs[i]].IsChecked == true) checkedCount += 1;
            checkKeyword += letters[letterIndexs[i]].Text;
        }
        if (checkedCount == letterIndexs.Length) return;

        CheckedKeyword(checkKeyword, letterIndexs, isSync);
    }

	/// <summary>
	/// Ignores a word already found, so each solution word counts once even if selected again; a
	/// new match is recorded, announced, and its letters are marked.
	/// </summary>
	private static void CheckedKeyword(string checkKeyword, int[] letterIndexs, bool isSync)
	{
		// 이미 동기화 완료된 letterIndexs 는 무시한다.
        if (checkedKeyword.ContainsValue(checkKeyword))
        {
            return;
        }

        if (IsContainSolution(checkKeyword) == true)
        {
            checkedIndex += 1;
            checkedKeyword.Add(checkedIndex, checkKeyword);

            // Callbacks run before the letters are marked as checked.
            SolutionKeywordChecked(checkKeyword);
            if (onChangeChecked != null)
            {
                onChangeChecked(letterIndexs, checkKeyword);
            }

            for (int i = 0; i < letterIndexs.Length; i++)
            {
                letters[letterIndexs[i]].IsChecked = true;
            }
        }
	}


    private static bool IsContainSolution(string checkKeyword)
    {
        // Relies on solution keys running from 0 to Count-1; a missing key would throw
        // KeyNotFoundException.
        for (int i = 0; i < solution.Count; i++)
        {
            if (solution[i].word == checkKeyword)
            {
                return true;
            }
        }
        return false;
    }

    private static void SolutionKeywordChecked(string checkKeyword)
    {
        int searchedKeywordIndex = -1;
        // There is no break, so with duplicate words the last matching index wins; -1 is sent when
        // nothing matches.
        for (int i = 0; i < solution.Count; i++)
        {
            if (checkKeyword == solution[i].word)
            {
                searchedKeywordIndex = i;
            }
        }
        if (onSolutionKeywordChecked != null)
        {
            onSolutionKeywordChecked(searchedKeywordIndex);
        }
    }

    //검색이 다 완료 되었는지 게임 클리어 조건을 체크한다
    public static void GameClear()
    {
        //정답 카운트와 체크 카운트가 동일하면 다 찾았다고 처리한다.
        if (solution.Count == checkedKeyword.Count)
        {
			// For example, 6 solution words and 6 found words record the clear and pass the
			// elapsed timer to onGameClear.
			SaveWordSearchClear();
            if (onGameClear != null)
            {
                onGameClear(timer);
            }
        }
    }

	private static void SaveWordSearchClear() {
		DataContainer<Root>.Data.currentLevel.record.IsClear = true;
		// A stored 0 means no time yet; otherwise only a faster clear replaces it.
		if (DataContainer<Root>.Data.currentLevel.record.BestTime == 0 || timer < DataContainer<Root>.Data.currentLevel.record.BestTime) {
			DataContainer<Root>.Data.currentLevel.record.BestTime = timer;
		}
		// Ensures at least one star on the first clear; a higher existing count is kept.
		if (DataContainer<Root>.Data.currentLevel.record.starCount == 0) {
			DataContainer<Root>.Data.currentLevel.record.starCount = 1;
		}

		DataContainer<Root>.Data.currentLevel.SaveContext();
	}
}
