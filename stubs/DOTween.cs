// Stand-in for DOTween: a small working replacement for the tweens the game's scripts call. Each tween
// moves its value on StandIn.Player's frames and ends exactly on the end value.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    /// <summary>
    /// Only OutQuad exists here, while DOTween's Ease has many values; SetEase ignores its argument
    /// and Step always applies OutQuad.
    /// </summary>
    public enum Ease { OutQuad }

    public class Tween {
        internal static readonly List<Tween> running = new List<Tween>();
        readonly Component target;
        readonly float duration;
        readonly Action<float> apply;
        GameObject link;
        float elapsed;

        internal Tween(Component target, float duration, Action<float> apply) {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            running.Add(this);
        }

        // OutQuad が唯一の (そして既定の) イージング
        public Tween SetEase(Ease ease) => this;

        public Tween SetLink(GameObject gameObject) {
            link = gameObject;
            return this;
        }

        internal static void Kill(Component target) { running.RemoveAll(t => t.target == target); }

        // 1 フレーム進める。終わったら false
        internal bool Step(float deltaTime) {
            if (target == null || (!ReferenceEquals(link, null) && link == null)) return false;
            elapsed += deltaTime;
            float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
            apply(t * (2f - t));
            return t < 1f;
        }
    }

    public static class ShortcutExtensions {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) {
            Vector3 start = target.localScale;
            return new Tween(target, duration, k => target.localScale = start * (1f - k) + endValue * k);
        }

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) {
            Vector2 start = target.anchoredPosition;
            return new Tween(target, duration, k => target.anchoredPosition = Vector2.Lerp(start, endValue, k));
        }

        public static void DOKill(this Component target) { Tween.Kill(target); }
    }
}
