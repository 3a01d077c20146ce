// Stand-in for HOTween (Holoville's tween engine): tweens that really move a named field or
// property (float, Vector2, Vector3, Color) of any object frame by frame, and sequences of them.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInQuad,
		EaseOutQuad,
		EaseInOutQuad,
		EaseOutBack,
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
	}

	public class TweenEvent
	{
		public readonly object[] parms;

		internal TweenEvent(object[] parms)
		{
			this.parms = parms;
		}
	}

	public static class HOTween
	{
		internal static readonly List<ABSTweenComponent> running = new List<ABSTweenComponent>();
		private static GameObject driver;

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			return Run(new Tweener(target, duration, parms, false));
		}

		public static Tweener To(object target, float duration, string propName, object endValue)
		{
			return To(target, duration, new TweenParms().Prop(propName, endValue));
		}

		/// <summary>
		/// Plays from the values given in parms to the ones the target has when the tween starts.
		/// </summary>
		public static Tweener From(object target, float duration, TweenParms parms)
		{
			return Run(new Tweener(target, duration, parms, true));
		}

		/// <summary>
		/// Jumps to the end and fires the completion callbacks: of that Sequence or Tweener, or of
		/// every running tween (or sequence holding one) on that target.
		/// </summary>
		public static void Complete(object target)
		{
			foreach (ABSTweenComponent tween in Running.ToArray())
			{
				if (tween == target || tween.Targets(target))
				{
					running.Remove(tween);
					tween.Goto(tween.Length);
				}
			}
		}

		public static bool IsTweening(object target)
		{
			return Running.Exists(tween => tween == target || tween.Targets(target));
		}

		/// <summary>
		/// Starts playing; the first use (or the first after the driving object was destroyed)
		/// creates the object whose Update advances the tweens, dropping any left from before.
		/// </summary>
		internal static T Run<T>(T tween) where T : ABSTweenComponent
		{
			if (driver == null)
			{
				running.Clear();
				driver = new GameObject("HOTween");
				driver.AddComponent<HOTweenDriver>();
				UnityEngine.Object.DontDestroyOnLoad(driver);
			}
			if (!running.Contains(tween))
				running.Add(tween);
			return tween;
		}

		private static List<ABSTweenComponent> Running
		{
			get
			{
				if (driver == null)
					running.Clear();
				return running;
			}
		}

		internal static void Update(float deltaTime)
		{
			foreach (ABSTweenComponent tween in running.ToArray())
			{
				// A callback earlier in this frame may have completed or cleared it.
				if (!running.Contains(tween))
					continue;
				tween.elapsed += deltaTime;
				if (tween.Goto(tween.elapsed))
					running.Remove(tween);
			}
		}
	}

	internal class HOTweenDriver : MonoBehaviour
	{
		void Update()
		{
			HOTween.Update(Time.deltaTime);
		}
	}

	/// <summary>
	/// What Tweener and Sequence share: delay, loops, callbacks and the clock.
	/// </summary>
	public abstract class ABSTweenComponent
	{
		internal ABSTweenComponentParms componentParms;
		internal float elapsed;
		private bool started;
		private bool completed;

		/// <summary>
		/// One loop, without the delay.
		/// </summary>
		internal abstract float Duration { get; }

		internal float Length { get { return componentParms.delay + Duration * componentParms.loops; } }

		internal virtual void Begin()
		{
		}

		internal abstract void Apply(float time);

		internal abstract bool Targets(object target);

		/// <summary>
		/// Shows the state at time seconds after this was started (its delay included); returns true
		/// once it has ended.
		/// </summary>
		internal bool Goto(float time)
		{
			if (completed)
				return true;
			if (time < componentParms.delay)
				return false;
			if (!started)
			{
				started = true;
				Begin();
				if (componentParms.onStartWParms != null)
					componentParms.onStartWParms(new TweenEvent(componentParms.onStartParms));
			}
			float end = Duration * componentParms.loops;
			float played = Mathf.Min(time - componentParms.delay, end);
			Apply(played);
			if (played < end)
				return false;
			completed = true;
			if (componentParms.onComplete != null)
				componentParms.onComplete();
			if (componentParms.onCompleteWParms != null)
				componentParms.onCompleteWParms(new TweenEvent(componentParms.onCompleteParms));
			return true;
		}
	}

	public abstract class ABSTweenComponentParms
	{
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenDelegate.TweenCallback onComplete;
		internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] onCompleteParms;
		internal TweenDelegate.TweenCallbackWParms onStartWParms;
		internal object[] onStartParms;
	}

	public class TweenParms : ABSTweenComponentParms
	{
		internal readonly List<(string name, object value, bool relative)> props = new List<(string, object, bool)>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal float overshoot = 1.70158f;

		public TweenParms Prop(string propName, object endValue, bool isRelative = false)
		{
			props.Add((propName, endValue, isRelative));
			return this;
		}

		public TweenParms Ease(EaseType easeType, float overshootOrAmplitude = 1.70158f, float period = 0f)
		{
			ease = easeType;
			overshoot = overshootOrAmplitude;
			return this;
		}

		public TweenParms Loops(int loops, LoopType loopType = LoopType.Restart)
		{
			this.loops = loops;
			this.loopType = loopType;
			return this;
		}

		public TweenParms Delay(float delay)
		{
			this.delay = delay;
			return this;
		}

		public TweenParms OnStart(TweenDelegate.TweenCallbackWParms function, params object[] funcParms)
		{
			onStartWParms = function;
			onStartParms = funcParms;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = function;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms function, params object[] funcParms)
		{
			onCompleteWParms = function;
			onCompleteParms = funcParms;
			return this;
		}
	}

	public class SequenceParms : ABSTweenComponentParms
	{
		internal string id;

		public SequenceParms Id(string id)
		{
			this.id = id;
			return this;
		}

		public SequenceParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = function;
			return this;
		}

		public SequenceParms OnComplete(TweenDelegate.TweenCallbackWParms function, params object[] funcParms)
		{
			onCompleteWParms = function;
			onCompleteParms = funcParms;
			return this;
		}
	}

	public class Tweener : ABSTweenComponent
	{
		private readonly object target;
		private readonly float duration;
		private readonly bool isFrom;
		private readonly TweenParms parms;
		private MemberInfo[] members;
		private object[] starts;
		private object[] changes;

		internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			this.isFrom = isFrom;
			componentParms = parms;
		}

		internal override float Duration { get { return duration; } }

		internal override bool Targets(object target)
		{
			return this.target == target;
		}

		/// <summary>
		/// Reads the start values now, so a tween that waited (delay or sequence) continues from
		/// where the target is.
		/// </summary>
		internal override void Begin()
		{
			int count = parms.props.Count;
			members = new MemberInfo[count];
			starts = new object[count];
			changes = new object[count];
			for (int i = 0; i < count; i++)
			{
				members[i] = FindMember(target.GetType(), parms.props[i].name);
				object current = members[i] is PropertyInfo property ? property.GetValue(target) : ((FieldInfo)members[i]).GetValue(target);
				object given = parms.props[i].relative ? AddScaled(current, parms.props[i].value, 1f) : parms.props[i].value;
				starts[i] = isFrom ? given : current;
				changes[i] = AddScaled(isFrom ? current : given, starts[i], -1f);
			}
		}

		internal override void Apply(float time)
		{
			int loop = Mathf.Min((int)(time / duration), parms.loops - 1);
			// The end is taken exactly, so a yoyo with an even loop count lands on its start.
			float loopTime = time >= duration * parms.loops ? duration : time - loop * duration;
			if (parms.loopType == LoopType.Yoyo && loop % 2 == 1)
				loopTime = duration - loopTime;
			float factor = Ease(parms.ease, loopTime / duration, parms.overshoot);
			for (int i = 0; i < members.Length; i++)
			{
				object value = AddScaled(starts[i], changes[i], factor);
				if (members[i] is PropertyInfo property)
					property.SetValue(target, value);
				else
					((FieldInfo)members[i]).SetValue(target, value);
			}
		}

		private static MemberInfo FindMember(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null; t = t.BaseType)
			{
				MemberInfo member = (MemberInfo)t.GetProperty(name, flags) ?? t.GetField(name, flags);
				if (member != null)
					return member;
			}
			throw new MissingMemberException(type.Name, name);
		}

		/// <summary>
		/// a + b * factor.
		/// </summary>
		private static object AddScaled(object a, object b, float factor)
		{
			if (a is Vector3)
				return (Vector3)a + (Vector3)b * factor;
			if (a is Vector2)
				return (Vector2)a + (Vector2)b * factor;
			if (a is Color)
				return (Color)a + (Color)b * factor;
			return Convert.ToSingle(a) + Convert.ToSingle(b) * factor;
		}

		private static float Ease(EaseType type, float t, float overshoot)
		{
			switch (type)
			{
				case EaseType.Linear:
					return t;
				case EaseType.EaseInQuad:
					return t * t;
				case EaseType.EaseInOutQuad:
					return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
				case EaseType.EaseOutBack:
					t -= 1f;
					return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
				default:
					return t * (2f - t);
			}
		}
	}

	/// <summary>
	/// Plays the tweens put into it on its own timeline; they no longer play on their own.
	/// </summary>
	public class Sequence : ABSTweenComponent
	{
		private readonly List<(float time, ABSTweenComponent tween)> items = new List<(float, ABSTweenComponent)>();
		private float duration;

		public Sequence() : this(new SequenceParms())
		{
		}

		public Sequence(SequenceParms parms)
		{
			componentParms = parms;
		}

		internal override float Duration { get { return duration; } }

		internal override bool Targets(object target)
		{
			return items.Exists(item => item.tween == target || item.tween.Targets(target));
		}

		public void Insert(float time, ABSTweenComponent tween)
		{
			HOTween.running.Remove(tween);
			// Kept in order of start time, so at a jump the later tweens start after the earlier
			// ones have ended.
			items.Insert(items.FindLastIndex(item => item.time <= time) + 1, (time, tween));
			duration = Mathf.Max(duration, time + tween.Length);
		}

		public void Append(ABSTweenComponent tween)
		{
			Insert(duration, tween);
		}

		public void AppendInterval(float duration)
		{
			this.duration += duration;
		}

		public void Play()
		{
			HOTween.Run(this);
		}

		/// <summary>
		/// Stops it and takes out all it holds, without callbacks.
		/// </summary>
		public void Clear()
		{
			HOTween.running.Remove(this);
			items.Clear();
			duration = 0f;
		}

		internal override void Apply(float time)
		{
			foreach ((float start, ABSTweenComponent tween) in items.ToArray())
				tween.Goto(time - start);
		}
	}
}

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}
}

namespace Holoville.HOTween.Plugins.Core
{
}
