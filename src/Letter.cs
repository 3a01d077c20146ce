/*
 * A grid letter on a recyclable object. Reset assigns its LetterData, shows the text in upper case
 * and clears any text offset and scale. GetPoint turns the data's flat index into a column and
 * row. The bounce helpers tween only letterText's transform, not the letter's own.
 */
using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;

public class Letter : BMRecycler {

	public tk2dTextMesh letterText;

	public LetterData Data { get; set; }

	private BoxCollider letterCollider;
	private void Awake() {
		
		letterCollider = GetComponent<Collider>() as BoxCollider;
	}

	public void DisplayName () {
		Debug.Log (Data.Text);
	}

	public void Reset(LetterData letterData) {
		letterText.transform.localPosition = Vector3.zero;
		this.Data = letterData;
		Changeletter ();

		transform.localScale = Vector3.one;
	}

	private void Changeletter () {
		letterText.text = Data.Text.ToUpper ();
		letterText.Commit ();
	}
		
	public Vector2 GetPoint()
	{
		// Example: with a GRID_WIDTH of 10, index 23 gives column 3, row 2.
		return new Vector2 (Data.Index % WordSearchManager.GRID_WIDTH, Data.Index / WordSearchManager.GRID_WIDTH);
	}

	public void CheckLetter(bool isStart = false, bool isEnd = false)
	{
		letterText.color = Color.blue;
	}

	/// <summary>
	/// Bounces the letter using HOTweeen.
	/// </summary>
	public void BounceLetter()
	{
		float offsetY = 4f;
		int count = 2;
		// Completing any running tween first makes the relative move start from rest rather than
		// from a leftover offset.
		HOTween.Complete (letterText.transform);
		// Four yoyo loops of 0.2 s each give two hops of 4 units, and the text ends where it
		// started.
		TweenParms parm = new TweenParms().Prop("localPosition", new Vector3(0f, offsetY, 0f), true).Loops(count * 2, LoopType.Yoyo);
		HOTween.To (letterText.transform, 0.2f, parm);
	}

	/// <summary>
	/// Coroutines the bounce letter.
	/// </summary>
	public void CoroutineBounceLetter()
	{
		float offsetY = 6f;
		Sequence seq = new Sequence();

		TweenParms goParms = new TweenParms()
			.Prop("localPosition", new Vector3(0f, offsetY, 0f));

		TweenParms backParms = new TweenParms()
			.Prop("localPosition", Vector3.zero);

		float defSec = 0f;
		// Eight hops to 6 units and back, 0.25 s each way, starting every 0.3 s. The targets are
		// absolute, so the text always ends at zero.
		for (int i = 0; i < 8; i++) {
			seq.Insert(defSec, HOTween.To(letterText.transform, 0.25f, goParms));
			defSec += 0.3f;
			seq.Insert(defSec, HOTween.To(letterText.transform, 0.25f, backParms));
			defSec += 0.3f;
		}

		seq.Play();
	}

	private IEnumerator BounceAnimation()
	{
		float offsetY = 6f;
		int count = 4;
		for (int i = 0; i < 3; i++) {
			HOTween.Complete (letterText.transform);
			TweenParms goParms = new TweenParms().Prop("localPosition", new Vector3(0f, offsetY, 0f), true).Loops(count * 2, LoopType.Yoyo);
			HOTween.To (letterText.transform, 0.3f, goParms);
			yield return new WaitForSeconds(2f);
		}

	}

	/// <summary>
	/// 글자 콜라이더 크기를 지정해 준다.
	/// </summary>
	/// <param name="letterWidth">Letter width.</param>
	public void SetBoxColliderSize(int letterWidth)
	{
		letterCollider.size = new Vector3 (letterWidth, letterWidth, 1);
	}
}
