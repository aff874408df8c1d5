// Stand-in for DOTween (DG.Tweening): the Transform shortcuts the game calls, eased linearly. Tweens are
// advanced by a hidden object's Update in the engine loop, as DOTween's own component does; OnComplete is
// called once on arrival. A tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }

    public class Tween
    {
        internal Transform target;
        internal float duration, elapsed;
        internal Action<float> apply;
        TweenCallback onComplete;

        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>Moves on by dt; false once finished.</summary>
        internal bool Advance(float dt)
        {
            if (!target) return false;
            elapsed += dt;
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            apply(t);
            if (t < 1) return true;
            onComplete?.Invoke();
            return false;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.position;
            return TweenRunner.Add(target, duration, t => target.position = Vector3.Lerp(from, endValue, t));
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.position.y;
            return TweenRunner.Add(target, duration, t =>
            {
                Vector3 p = target.position;
                p.y = Mathf.Lerp(from, endValue, t);
                target.position = p;
            });
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion from = target.rotation, to = Quaternion.Euler(endValue);
            return TweenRunner.Add(target, duration, t => target.rotation = Quaternion.Slerp(from, to, t));
        }

        /// <summary>Turns to face towards; with AxisConstraint.Y only about the Y axis.</summary>
        public static Tween DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
        {
            Vector3 direction = towards - target.position;
            if (axisConstraint == AxisConstraint.Y) direction.y = 0;
            Quaternion from = target.rotation;
            Quaternion to = direction.sqrMagnitude > 0 ? Quaternion.LookRotation(direction, up ?? Vector3.up) : from;
            return TweenRunner.Add(target, duration, t => target.rotation = Quaternion.Slerp(from, to, t));
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static Tween Add(Transform target, float duration, Action<float> apply)
        {
            if (!instance)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            var tween = new Tween { target = target, duration = duration, apply = apply };
            instance.tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToList())
                if (!tween.Advance(Time.deltaTime)) tweens.Remove(tween);
        }
    }
}
