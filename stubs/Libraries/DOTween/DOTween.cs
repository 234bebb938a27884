// Stands in for DOTween (DG.Tweening): the running tweens, stepped each frame by a hidden driver
// object, and Kill by id.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Holds the running tweens. The first tween creates the driver object, which survives scene
    /// loads; a new one is made when it has been destroyed.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent driver;

        /// <summary>
        /// Removes the tweens with this id without completing them; returns how many.
        /// </summary>
        public static int Kill(object targetOrId)
        {
            return tweens.RemoveAll(tween => Equals(tween.id, targetOrId));
        }

        internal static void Add(Tween tween)
        {
            if (!driver)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
        }

        /// <summary>
        /// Steps the tweens of this update type; drops those that ended or whose target is gone.
        /// </summary>
        internal static void Step(UpdateType updateType)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.updateType != updateType || !tweens.Contains(tween))
                    continue;
                if (!tween.target || tween.Step(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime))
                    tweens.Remove(tween);
            }
        }
    }

    /// <summary>
    /// The hidden driver object's component: steps normal tweens in Update and late ones in
    /// LateUpdate.
    /// </summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(UpdateType.Normal);
        }

        void LateUpdate()
        {
            DOTween.Step(UpdateType.Late);
        }
    }
}
