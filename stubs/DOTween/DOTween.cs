// Stand-in for DOTween (DG.Tweening): DOScale, OnComplete and DOKill, with the tweens advanced each
// frame by one hidden behaviour.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal Transform mTarget;
        internal Vector3 mFrom;
        internal Vector3 mTo;
        internal float mDuration;
        internal float mElapsed;
        internal TweenCallback mOnComplete;

        public Tween OnComplete(TweenCallback action)
        {
            mOnComplete = action;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            // The start scale is read here, when the tween is made; DOTween reads it when the
            // tween starts on its first update, so a scale change in between counts there but not
            // in this stub.
            var tween = new Tween { mTarget = target, mFrom = target.localScale, mTo = Vector3.one * endValue, mDuration = duration };
            TweenRunner.Add(tween);
            return tween;
        }

        public static int DOKill(this Transform target)
        {
            return TweenRunner.sRunner == null ? 0 : TweenRunner.sRunner.mTweens.RemoveAll(tween => tween.mTarget == target);
        }
    }

    class TweenRunner : MonoBehaviour
    {
        internal static TweenRunner sRunner;
        internal List<Tween> mTweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (sRunner == null || !GameObject.sObjects.Contains(sRunner.gameObject))
            {
                sRunner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
                DontDestroyOnLoad(sRunner.gameObject);
            }
            sRunner.mTweens.Add(tween);
        }

        /// <summary>
        /// Eases out as DOTween does by default; a tween ends, then calls back, when its time is up.
        /// </summary>
        void Update()
        {
            foreach (Tween tween in mTweens.ToArray())
            {
                if (!mTweens.Contains(tween))
                    continue;
                tween.mElapsed += Time.deltaTime;
                float t = Mathf.Clamp01(tween.mElapsed / tween.mDuration);
                tween.mTarget.localScale = Vector3.Lerp(tween.mFrom, tween.mTo, t * (2 - t));
                if (t >= 1)
                {
                    mTweens.Remove(tween);
                    if (tween.mOnComplete != null)
                        tween.mOnComplete();
                }
            }
        }
    }
}
