/*
 * Provides coroutine yield instructions for DOTween tweens. Each wraps one Tween and exposes
 * keepWaiting, which Unity checks each frame while a coroutine yields on it. Every condition
 * requires t.active, so a killed tween ends the wait rather than holding the coroutine forever.
 * Waits based on position multiply the tween's position by the completed loops plus one to
 * estimate progress across loops.
 */
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenCYInstruction
    {
        public class WaitForCompletion : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForCompletion(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                get { return t.active && !t.IsComplete(); }
            }
        }

        public class WaitForRewind : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForRewind(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                // Keeps waiting until the tween has played at least once and its loop-scaled
                // position has returned to zero.
                get { return t.active && (!t.playedOnce || t.position * (t.CompletedLoops() + 1) > 0); }
            }
        }

        public class WaitForKill : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForKill(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                get { return t.active; }
            }
        }

        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            readonly Tween t;
            readonly int elapsedLoops;

            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                t = tween;
                this.elapsedLoops = elapsedLoops;
            }

            public override bool keepWaiting
            {
                // For example, with elapsedLoops 3 the wait ends once CompletedLoops reaches 3, or
                // when the tween is no longer active.
                get { return t.active && t.CompletedLoops() < elapsedLoops; }
            }
        }

        public class WaitForPosition : CustomYieldInstruction
        {
            readonly Tween t;
            readonly float position;

            public WaitForPosition(Tween tween, float position)
            {
                t = tween;
                this.position = position;
            }

            public override bool keepWaiting
            {
                // For example, a position of 0.5 with 2 completed loops counts as 1.5, which ends
                // a wait for a position of 1.2.
                get { return t.active && t.position * (t.CompletedLoops() + 1) < position; }
            }
        }

        public class WaitForStart : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForStart(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                // playedOnce becomes true once the tween has started playing, which ends this
                // wait.
                get { return t.active && !t.playedOnce; }
            }
        }
    }
}
