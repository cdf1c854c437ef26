// Stand-in for GoKit, the tweening plug-in: the scale is reached, and the complete handler called,
// once the duration has passed on the clock.
using System;
using UnityEngine;

public class GoTween
{
    internal Action<GoTween> onComplete;

    public GoTween setOnCompleteHandler(Action<GoTween> handler)
    {
        onComplete = handler;
        return this;
    }
}

public static class GoKitTweenExtensions
{
    public static GoTween scaleTo(this Transform transform, float duration, Vector3 scale)
    {
        var tween = new GoTween();
        Time.Schedule(duration, transform.gameObject, () =>
        {
            // Jumps at the end; GoKit interpolates.
            transform.localScale = scale;
            tween.onComplete?.Invoke(tween);
        });
        return tween;
    }
}
