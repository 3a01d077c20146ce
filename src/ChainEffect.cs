/*
 * Shares a hop effect among instances so only one plays at a time, and the last one to finish does
 * not play again until another has. Each enabled instance checks every 1–2 s and calls StartEffect
 * when the static nowShowing flag is clear and prevEffect is not itself. StartEffect plays four
 * up-and-back hops and a 1 s pause, and its completion clears the flag.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using System;

public class ChainEffect : MonoBehaviour
{
	private static bool nowShowing = false;
	private static ChainEffect prevEffect = null;

	Sequence seq = null;

	private bool _stopedShow = true;
	private bool StopedShow
	{
		get { return _stopedShow; }
		set {
			if (_stopedShow == value) return;
			_stopedShow = value;

			if (!_stopedShow) StartCoroutine(CoShowEffect());
		}
	}

	/// <summary>
	/// Starts the effect.
	/// </summary>
	public void StartEffect()
	{
		// Completing the previous sequence first returns the object to rest, so orgPos is not read
		// in the middle of a hop.
		if (seq != null) HOTween.Complete(seq);

		Vector3 orgPos = transform.localPosition;
		Vector3 targetPos = orgPos;
		targetPos.y += 6f;

		seq = new Sequence(new SequenceParms()
			.OnComplete(() => {
				prevEffect = this;
				nowShowing = false;
			})
		);

		TweenParms goParms = new TweenParms()
			.Prop("localPosition", targetPos)
			.Ease(EaseType.EaseInOutQuad);

		TweenParms retParms = new TweenParms()
			.Prop("localPosition", orgPos)
			.Ease(EaseType.EaseInQuad);

		float defSec = 0f;
		for (int i = 0; i < 4; i++) {
			seq.Insert(defSec, HOTween.To(transform, 0.3f, goParms));
			defSec += 0.35f;
			seq.Insert(defSec, HOTween.To(transform, 0.3f, retParms));
			defSec += 0.35f;
		}

		seq.AppendInterval(1f);
		seq.Play();

		nowShowing = true;
	}

	private void OnEnable()
	{
		StopedShow = false;
	}

	private void OnDisable()
	{
		StopedShow = true;
		if (seq != null) HOTween.Complete(seq);
	}

	private IEnumerator CoShowEffect()
	{
		while (!StopedShow) {
			yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 2f));

			if (nowShowing) continue;
			if (prevEffect == this) continue;

			StartEffect();
		}
	}

	
}
