// A small stand-in for DOTween, the tween library: only the text fade that the game calls. It moves
// the text colour's alpha on the stand-in engine's frames.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
	public class Tweener {
		float delay, elapsed, from;
		bool started;
		readonly Text target;
		readonly float endValue, duration;

		internal Tweener(Text target, float endValue, float duration) {
			this.target = target;
			this.endValue = endValue;
			this.duration = duration;
			Engine.Frame += Step;
		}

		public Tweener SetDelay(float delay) {
			this.delay = delay;
			return this;
		}

		void Step() {
			elapsed += Time.deltaTime;
			if (elapsed < delay) return;
			if (!started) {
				from = target.color.a;
				started = true;
			}
			float done = Math.Min(1, (elapsed - delay) / duration);
			if (done > 1 - 1e-4f) {
				done = 1;
				Engine.Frame -= Step;
			}
			target.color.a = from + (endValue - from) * done;
		}
	}

	public static class ShortcutExtensions {
		public static Tweener DOFade(this Text target, float endValue, float duration) =>
			new Tweener(target, endValue, duration);
	}
}
