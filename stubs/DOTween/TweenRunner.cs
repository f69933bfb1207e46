// Replacement of DOTween (outside code): the hook the engine stand-in's frame loop calls, and the list of live tweens.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t) => tweens.Add(t);

        /// Advances every running tween by dt seconds (called once per frame, after coroutines).
        /// Works on a snapshot: tweens started by callbacks run from the next frame, killed ones stop at once.
        public static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray()) t.Advance(dt);
            tweens.RemoveAll(t => !t.active);
        }

        /// Drops every tween (a fresh engine), firing nothing.
        public static void KillAll()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
        }

        /// Kills the live tweens that match; with complete they first jump to their end and fire
        /// onComplete, in creation order. Tweens started by those callbacks are not affected.
        internal static int Kill(Predicate<Tween> match, bool complete)
        {
            List<Tween> hit = tweens.FindAll(t => t.active && match(t));
            foreach (Tween t in hit)
            {
                if (complete) t.CompleteNow();
                t.active = false;
            }
            tweens.RemoveAll(t => !t.active);
            return hit.Count;
        }
    }
}
