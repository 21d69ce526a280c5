// Stand-in for the DOTween package (DG.Tweening): DOAnchorPosY moves a rect's anchored y to its
// end value over the duration, one step a frame.
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        public bool IsComplete { get; internal set; }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            var tween = new Tweener();
            float start = target.anchoredPosition.y, elapsed = 0;
            PlayerLoop.frameTasks.Add(() =>
            {
                if (!target) return false;
                elapsed += Time.deltaTime;
                float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
                target.anchoredPosition = new Vector2(target.anchoredPosition.x, Mathf.Lerp(start, endValue, t));
                tween.IsComplete = t >= 1;
                return !tween.IsComplete;
            });
            return tween;
        }
    }
}
