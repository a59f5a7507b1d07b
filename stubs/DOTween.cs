// Stand-in for DOTween (DG.Tweening): a small working replacement of the tweens the scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// Only three eases exist here, whereas DOTween's Ease has many more.
	/// </summary>
	public enum Ease { Linear, OutQuad, OutBounce }

	public class Tween
	{
		internal UnityEngine.Object target;
		internal float duration;
		internal Action capture;     // reads the start value
		internal Action<float> apply; // sets the value at an eased fraction
		internal bool active = true;
		Ease ease = Ease.OutQuad;
		float elapsed;
		bool started;
		TweenCallback onStart, onUpdate, onComplete;

		/// <summary>
		/// This stub has no complete option, unlike DOTween's Kill(bool complete = false); a killed
		/// tween simply stops where it is, as DOTween does by default.
		/// </summary>
		public void Kill()
		{
			active = false;
		}

		public Tween SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		public Tween OnStart(TweenCallback action)
		{
			onStart = action;
			return this;
		}

		public Tween OnUpdate(TweenCallback action)
		{
			onUpdate = action;
			return this;
		}

		public Tween OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		internal void Step(float deltaTime)
		{
			if (active && target == null)
				active = false;
			if (!active)
				return;
			if (!started)
			{
				started = true;
				capture();
				if (onStart != null)
					onStart();
				if (!active || target == null)
				{
					active = false;
					return;
				}
			}
			elapsed += deltaTime;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			apply(Evaluate(ease, t));
			if (onUpdate != null)
				onUpdate();
			if (active && t >= 1f)
			{
				active = false;
				if (onComplete != null)
					onComplete();
			}
		}

		static float Evaluate(Ease ease, float t)
		{
			if (ease == Ease.Linear)
				return t;
			if (ease == Ease.OutQuad)
				return t * (2f - t);
			// OutBounce (Penner)
			if (t < 1f / 2.75f)
				return 7.5625f * t * t;
			if (t < 2f / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			Tween tween = new Tween();
			tween.capture = delegate { start = target.position; };
			tween.apply = delegate(float e) { target.position = start + (endValue - start) * e; };
			return DOTweenComponent.Add(tween, target, duration);
		}

		public static Tween DOScale(this Transform target, float endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			Vector3 end = Vector3.one * endValue;
			Tween tween = new Tween();
			tween.capture = delegate { start = target.localScale; };
			tween.apply = delegate(float e) { target.localScale = start + (end - start) * e; };
			return DOTweenComponent.Add(tween, target, duration);
		}

		public static Tween DOFade(this Image target, float endValue, float duration)
		{
			float start = 0f;
			Tween tween = new Tween();
			tween.capture = delegate { start = target.color.a; };
			tween.apply = delegate(float e)
			{
				Color c = target.color;
				c.a = start + (endValue - start) * e;
				target.color = c;
			};
			return DOTweenComponent.Add(tween, target, duration);
		}

		/// <summary>
		/// This also lacks DOTween's optional complete flag; it returns how many active tweens on
		/// this exact component it stopped.
		/// </summary>
		public static int DOKill(this Component target)
		{
			return DOTweenComponent.Kill(target);
		}
	}

	// The hidden "[DOTween]" object whose Update advances every tween, as in DOTween.
	internal class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent instance;
		static readonly List<Tween> tweens = new List<Tween>();

		internal static Tween Add(Tween tween, UnityEngine.Object target, float duration)
		{
			if (instance == null)
			{
				tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<DOTweenComponent>();
			}
			tween.target = target;
			tween.duration = duration;
			tweens.Add(tween);
			return tween;
		}

		internal static int Kill(Component target)
		{
			int killed = 0;
			foreach (Tween tween in tweens)
			{
				if (tween.active && ReferenceEquals(tween.target, target))
				{
					tween.active = false;
					killed++;
				}
			}
			return killed;
		}

		void Update()
		{
			// Callbacks may kill tweens or start new ones: advance a copy.
			Tween[] current = tweens.ToArray();
			float deltaTime = Time.deltaTime;
			for (int i = 0; i < current.Length; i++)
				current[i].Step(deltaTime);
			tweens.RemoveAll(IsDone);
		}

		static bool IsDone(Tween tween)
		{
			return !tween.active;
		}
	}
}
