// Stands in for DOTween (DG.Tweening): the shortcut tweens the game starts on Transform,
// RectTransform, Text, AudioSource and Rigidbody2D.
using System;
using UnityEngine;
using UnityEngine.UI;
using V4 = System.Numerics.Vector4;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut reads the target's current value as the start and tweens it to the end value.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 s = target.localScale;
            return new Tween(target, new V4(s.x, s.y, s.z, 0), new V4(endValue, endValue, endValue, 0), duration,
                v => target.localScale = new Vector3(v.X, v.Y, v.Z));
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Float(target, target.localPosition.x, endValue, duration, x =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(x, p.y, p.z);
            });
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Float(target, target.localPosition.y, endValue, duration, y =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            });
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            return Float(target, target.position.y, endValue, duration, y =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(p.x, y, p.z);
            });
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 r = target.rotation.eulerAngles;
            return new Tween(target, new V4(r.x, r.y, r.z, 0), new V4(endValue.x, endValue.y, endValue.z, 0), duration,
                v => target.rotation = Quaternion.Euler(v.X, v.Y, v.Z));
        }

        public static Tween DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 s = target.sizeDelta;
            return new Tween(target, new V4(s.x, s.y, 0, 0), new V4(endValue.x, endValue.y, 0, 0), duration,
                v => target.sizeDelta = new Vector2(v.X, v.Y));
        }

        public static Tween DOColor(this Text target, Color endValue, float duration)
        {
            Color c = target.color;
            return new Tween(target, new V4(c.r, c.g, c.b, c.a), new V4(endValue.r, endValue.g, endValue.b, endValue.a), duration,
                v => target.color = new Color(v.X, v.Y, v.Z, v.W));
        }

        public static Tween DOFade(this AudioSource target, float endValue, float duration)
        {
            return Float(target, target.volume, endValue, duration, volume => target.volume = volume);
        }

        /// <summary>
        /// In this stub the setter writes position directly, unlike DOTween, which moves the body
        /// through Rigidbody2D.MovePosition.
        /// </summary>
        public static Tween DOMove(this Rigidbody2D target, Vector2 endValue, float duration)
        {
            Vector2 p = target.position;
            return new Tween(target, new V4(p.x, p.y, 0, 0), new V4(endValue.x, endValue.y, 0, 0), duration,
                v => target.position = new Vector2(v.X, v.Y));
        }

        private static Tween Float(UnityEngine.Object target, float start, float end, float duration, Action<float> setter)
        {
            return new Tween(target, new V4(start, 0, 0, 0), new V4(end, 0, 0, 0), duration, v => setter(v.X));
        }
    }
}
