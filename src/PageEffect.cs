/*
 * Slides a page in or out over 0.5 s while changing its width. Awake records the rest position.
 * ShowPageInEffect starts the page at zero x-scale, at an x of minus half the screen width, and
 * tweens it back to rest; ShowPageOutEffect does the reverse. Each calls the optional callback
 * when its sequence completes, and ShowNextPageInEffect snaps the page to rest with no tween.
 */
using Holoville.HOTween;
using UnityEngine;
using System;

public class PageEffect : MonoBehaviour
{
	private Vector3 orgPos = Vector3.zero;

	void Awake()
	{
		orgPos = transform.localPosition;
	}

	public void ShowPageInEffect(Action callback = null)
	{
		float time = 0.5f;

		Vector3 beginScale = Vector3.one;
		beginScale.x = 0f;

		Vector3 endScale = Vector3.one;

		Vector3 beginPos = orgPos;
		beginPos.x = Director.screenWidth * -0.5f;

		transform.localScale = beginScale;
		transform.localPosition = beginPos;

		Vector3 endPos = orgPos;

		Sequence seq = new Sequence(new SequenceParms()
			.OnComplete(() => {
				if (callback != null) {
					callback();
				}
			})
		);
			
		seq.Append(HOTween.To(transform, time, new TweenParms().Prop ("localScale", endScale)));
		// Inserting at 0 runs the move alongside the scale instead of after it.
		seq.Insert(0f, HOTween.To(transform, time, new TweenParms().Prop ("localPosition", endPos)));
		seq.Play();
	}

	public void ShowPageOutEffect(Action callback = null)
	{
		float time = 0.5f;

		Vector3 endScale = Vector3.one;
		endScale.x = 0f;

		Vector3 endPos = orgPos;
		endPos.x = Director.screenWidth * -0.5f;

		transform.localScale = Vector3.one;
		transform.localPosition = orgPos;

		Sequence seq = new Sequence(new SequenceParms()
			.OnComplete(() => {
				if (callback != null) {
					callback();
				}
			 })
		);
			
		seq.Append(HOTween.To(transform, time, new TweenParms().Prop ("localScale", endScale)));
		seq.Insert(0f, HOTween.To(transform, time, new TweenParms().Prop ("localPosition", endPos)));
		seq.Play();
	}

	public void ShowNextPageInEffect()
	{
		transform.localScale = Vector3.one;
		transform.localPosition = orgPos;
	}
}
