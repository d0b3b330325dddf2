// Stand-in for the DOTween tweening library (namespace DG.Tweening): DOVirtual.Float tweens that a
// hidden runner advances each frame in scaled time, with SetEase, OnComplete, Play and Kill.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Has only a few of DOTween's eases, and Step treats Unset like OutQuad.
    /// </summary>
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad }

    public delegate void TweenCallback();

    public class Tween
    {
        internal float from, to, duration, elapsed;
        internal Action<float> onUpdate;
        internal TweenCallback onComplete;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, killed;

        public Tween SetEase(Ease e) { ease = e; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tween Play() { playing = true; return this; }
        public void Kill(bool complete = false)
        {
            if (killed) return;
            killed = true;
            // Calls OnComplete but never sends the end value to the update callback, unlike
            // DOTween, whose Kill(true) first moves the tween to its end.
            if (complete && onComplete != null) onComplete();
        }

        internal void Step(float dt)
        {
            if (killed || !playing) return;
            elapsed += dt;
            float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            float e = ease == Ease.Linear ? t : ease == Ease.InQuad ? t * t : ease == Ease.InOutQuad
                ? (t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t)) : 1f - (1f - t) * (1f - t);
            if (onUpdate != null) onUpdate(from + (to - from) * e);
            if (t >= 1f)
            {
                killed = true;
                if (onComplete != null) onComplete();
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            var t = new Tweener { from = from, to = to, duration = duration, onUpdate = v => onVirtualUpdate(v) };
            DOTweenRunner.Add(t);
            return t;
        }
    }

    public delegate void TweenCallback<in T>(T value);

    // Hidden component on a DontDestroyOnLoad object that steps every live tween once a frame.
    internal class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner runner;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            // World.Reset drops every object, the runner's too: then a new one starts afresh.
            if (runner == null || !World.LiveObjects().Contains(runner.gameObject))
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(t);
        }

        void Update()
        {
            foreach (var t in tweens.ToArray()) t.Step(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }
    }
}
