// Stand-in for DOTween (DG.Tweening): real tweens of the values the scripts animate, advanced every
// frame by a hidden kept MonoBehaviour, on scaled time unless SetUpdate(true). A tween ends exactly
// on its end value, then runs OnComplete; a tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutSine, OutQuad, InBounce, OutBounce, Flash }
    public enum RotateMode { Fast }
    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal Func<Action<float>> begin;
        internal Action<float> apply;
        internal float duration, delay;
        internal double elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, killed;
        internal TweenCallback onComplete;

        public Tween SetEase(Ease e) { ease = e; return this; }
        public Tween SetDelay(float d) { delay = d; return this; }
        public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        // Returns true when the tween has ended.
        internal bool Advance(float dt)
        {
            if (killed || target == null) return true;
            elapsed += dt;
            if (elapsed < delay) return false;
            if (apply == null) apply = begin();
            float t = duration <= 0 ? 1 : (float)Math.Min(1, (elapsed - delay) / duration);
            apply(t >= 1 ? 1 : Evaluate(ease, t));
            if (t < 1) return false;
            onComplete?.Invoke();
            return true;
        }

        static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.InOutSine: return -(Mathf.Cos((float)Math.PI * t) - 1) / 2;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InBounce: return 1 - Bounce(1 - t);
                default: return t;
            }
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5 / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }

    public class DOTweenAnimation : MonoBehaviour
    {
        public void DOKill() { DOTweenRunner.Kill(transform); }
    }

    class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner runner;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tween Add(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            var t = new Tween { target = target, duration = duration, begin = begin };
            tweens.Add(t);
            return t;
        }

        internal static void Kill(UnityEngine.Object target)
        {
            foreach (var t in tweens.Where(t => ReferenceEquals(t.target, target))) t.killed = true;
        }

        void Update()
        {
            foreach (var t in tweens.ToList())
                if (t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime)) tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) { return k == 1 ? b : a + (b - a) * k; }
        static float Lerp(float a, float b, float k) { return k == 1 ? b : a + (b - a) * k; }
        static Vector3 Shortest(Vector3 from, Vector3 to)
        {
            float D(float a, float b) { float d = (b - a) % 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }
            return from + new Vector3(D(from.x, to.x), D(from.y, to.y), D(from.z, to.z));
        }

        static Tween Move(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float d)
        {
            return DOTweenRunner.Add(t, d, () => { var a = get(); return k => set(Lerp(a, end, k)); });
        }

        public static Tween DOMove(this Transform t, Vector3 end, float d) { return Move(t, () => t.position, v => t.position = v, end, d); }
        public static Tween DOLocalMove(this Transform t, Vector3 end, float d, bool snapping = false) { return Move(t, () => t.localPosition, v => t.localPosition = v, end, d); }
        public static Tween DOLocalMoveY(this Transform t, float end, float d, bool snapping = false)
        {
            return DOTweenRunner.Add(t, d, () => { var a = t.localPosition.y; return k => t.localPosition = new Vector3(t.localPosition.x, Lerp(a, end, k), t.localPosition.z); });
        }
        public static Tween DOScale(this Transform t, Vector3 end, float d) { return Move(t, () => t.localScale, v => t.localScale = v, end, d); }
        public static Tween DOScale(this Transform t, float end, float d) { return t.DOScale(new Vector3(end, end, end), d); }
        public static Tween DOScaleY(this Transform t, float end, float d)
        {
            return DOTweenRunner.Add(t, d, () => { var a = t.localScale.y; return k => t.localScale = new Vector3(t.localScale.x, Lerp(a, end, k), t.localScale.z); });
        }
        public static Tween DORotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast)
        {
            return DOTweenRunner.Add(t, d, () => { var a = t.eulerAngles; var b = Shortest(a, end); return k => t.eulerAngles = Lerp(a, b, k); });
        }
        public static Tween DOLocalRotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast)
        {
            return DOTweenRunner.Add(t, d, () => { var a = t.localEulerAngles; var b = Shortest(a, end); return k => t.localEulerAngles = Lerp(a, b, k); });
        }
        public static Tween DORotateQuaternion(this Transform t, Quaternion end, float d) { return t.DORotate(end.eulerAngles, d); }
        public static Tween DOShakePosition(this Transform t, float d, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            return DOTweenRunner.Add(t, d, () =>
            {
                var a = t.position;
                return k => t.position = k == 1 ? a : a + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0) * strength * (fadeOut ? 1 - k : 1);
            });
        }
        public static Tween DOAnchorPos(this RectTransform t, Vector2 end, float d)
        {
            return DOTweenRunner.Add(t, d, () => { Vector3 a = t.anchoredPosition; return k => t.anchoredPosition = Lerp(a, end, k); });
        }
        public static Tween DOAnchorPosY(this RectTransform t, float end, float d)
        {
            return DOTweenRunner.Add(t, d, () => { var a = t.anchoredPosition.y; return k => t.anchoredPosition = new Vector2(t.anchoredPosition.x, Lerp(a, end, k)); });
        }
        public static Tween DOFade(this Graphic g, float end, float d)
        {
            return DOTweenRunner.Add(g, d, () => { var a = g.color.a; return k => g.color = new Color(g.color.r, g.color.g, g.color.b, Lerp(a, end, k)); });
        }
        public static Tween DOFillAmount(this Image i, float end, float d)
        {
            return DOTweenRunner.Add(i, d, () => { var a = i.fillAmount; return k => i.fillAmount = Lerp(a, end, k); });
        }
        public static Tween DOValue(this Slider s, float end, float d, bool snapping = false)
        {
            return DOTweenRunner.Add(s, d, () => { var a = s.value; return k => s.value = Lerp(a, end, k); });
        }
        public static Tween DOColor(this Material m, Color end, float d)
        {
            return DOTweenRunner.Add(m, d, () =>
            {
                var a = m.color;
                return k => m.color = new Color(Lerp(a.r, end.r, k), Lerp(a.g, end.g, k), Lerp(a.b, end.b, k), Lerp(a.a, end.a, k));
            });
        }
    }
}
