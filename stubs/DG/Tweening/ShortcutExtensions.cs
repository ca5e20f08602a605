// Stand-in for the DOTween tweening library: the shortcut tweens on transforms and UI, DOVirtual and DOKill.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, duration, () => new[] { target.position.x },
                v => { Vector3 p = target.position; p.x = v[0]; target.position = p; }, new[] { endValue }, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, duration, () => new[] { target.position.y },
                v => { Vector3 p = target.position; p.y = v[0]; target.position = p; }, new[] { endValue }, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, duration, () => new[] { target.localPosition.y },
                v => { Vector3 p = target.localPosition; p.y = v[0]; target.localPosition = p; }, new[] { endValue }, snapping);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // In this stub, endValue is always the absolute Euler target, and the mode only
            // becomes a Fast/not-Fast flag. In DOTween, WorldAxisAdd and LocalAxisAdd add endValue
            // to the current rotation instead.
            return TweenManager.To(target, duration, () => Floats(target.eulerAngles),
                v => target.rotation = Quaternion.Euler(v[0], v[1], v[2]), Floats(endValue), false, mode == RotateMode.Fast);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenManager.To(target, duration, () => Floats(target.localEulerAngles),
                v => target.localRotation = Quaternion.Euler(v[0], v[1], v[2]), Floats(endValue), false, mode == RotateMode.Fast);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.To(target, duration, () => Floats(target.localScale),
                v => target.localScale = new Vector3(v[0], v[1], v[2]), Floats(endValue));
        }

        // Kills the tweens started on this target (complete = true first sends them to their end and calls OnComplete).
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        static float[] Floats(Vector3 v) { return new[] { v.x, v.y, v.z }; }
    }

    // The UI module's shortcuts.
    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, duration, () => new[] { target.anchoredPosition.x, target.anchoredPosition.y },
                v => target.anchoredPosition = new Vector2(v[0], v[1]), new[] { endValue.x, endValue.y }, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, duration, () => new[] { target.anchoredPosition.y },
                v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v[0]), new[] { endValue }, snapping);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return TweenManager.To(target, duration, () => new[] { target.color.r, target.color.g, target.color.b, target.color.a },
                v => target.color = new Color(v[0], v[1], v[2], v[3]), new[] { endValue.r, endValue.g, endValue.b, endValue.a });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = System.Math.Max(0f, System.Math.Min(1f, endValue));
            return TweenManager.To(target, duration, () => new[] { target.fillAmount },
                v => target.fillAmount = v[0], new[] { endValue });
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, duration, () => new[] { target.value },
                v => target.value = v[0], new[] { endValue }, snapping);
        }
    }

    public static class DOVirtual
    {
        // A wait of delay seconds (unscaled unless ignoreTimeScale is false), then the callback.
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tween t = new Tweener(null, delay);
            t.onDone = callback;
            t.unscaled = ignoreTimeScale;
            return t;
        }

        // A float from "from" to "to" over the duration, handed to the callback on every update.
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return TweenManager.To(null, duration, () => new[] { from }, v => onVirtualUpdate(v[0]), new[] { to });
        }
    }
}
