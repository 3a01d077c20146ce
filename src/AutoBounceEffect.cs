/*
 * Makes the object hop in bursts. Awake records the rest position and a point 6 units higher.
 * OnEnable starts ShowEffect, which waits 0.8–1.2 s and then plays three up-and-back hops; each
 * move takes 0.3 s and a new one starts every 0.35 s. Once that sequence completes, it waits 3–3.5
 * s before the next burst.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using System;

public class AutoBounceEffect : MonoBehaviour
{
	private Vector3 orgPos = Vector3.zero;
	private Vector3 targetPos = Vector3.zero;

	void Awake()
	{
		orgPos = transform.localPosition;
		targetPos = orgPos;
		targetPos.y += 6f;
	}

	void OnEnable()
	{
		StartCoroutine("ShowEffect");
	}

	IEnumerator ShowEffect()
	{
		float time = UnityEngine.Random.Range(0.8f, 1.2f);
		bool isRun = false;
		while (true) {
			time -= Time.deltaTime;

			// isRun stops a second sequence from starting while one plays. time stays below zero
			// until OnComplete resets both values.
			if (time < 0f && !isRun) {
				isRun = true;

				Sequence seq = new Sequence(new SequenceParms()
					.OnComplete(() => {
						time = UnityEngine.Random.Range(3f, 3.5f);
						isRun = false;
					}));

				TweenParms goParms = new TweenParms()
					.Prop("localPosition", targetPos)
					.Ease(EaseType.EaseInOutQuad);

				TweenParms retParms = new TweenParms()
					.Prop("localPosition", orgPos)
					.Ease(EaseType.EaseInQuad);

				float defSec = 0f;

				for (int i = 0; i < 3; i++) {
					seq.Insert(defSec, HOTween.To(transform, 0.3f, goParms));
					defSec += 0.35f;
					seq.Insert(defSec, HOTween.To(transform, 0.3f, retParms));
					defSec += 0.35f;
				}

				seq.Play();
			}

			yield return 0;
		}
	}
}
