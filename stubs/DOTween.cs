// Stand-in for DOTween: eased tweens on a Transform over scaled time, stepped by the engine each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening;

public enum Ease { Linear, OutBack, InOutSine }

public class Tweener
{
    static readonly List<Tweener> _running = new();
    readonly Transform _target;
    readonly float _duration;
    readonly Action<float> _apply;
    float _elapsed;
    /// <summary>
    /// With no SetEase a tween runs linearly in this stub, whereas DOTween's default ease is
    /// OutQuad.
    /// </summary>
    Ease _ease;

    internal Tweener(Transform target, float duration, Action<float> apply)
    {
        _target = target;
        _duration = duration;
        _apply = apply;
        _running.Add(this);
    }

    public Tweener SetEase(Ease ease)
    {
        _ease = ease;
        return this;
    }

    internal static void Kill(Transform target) => _running.RemoveAll(t => t._target == target);

    internal static void Step(float deltaTime)
    {
        foreach (var t in _running.ToArray())
        {
            t._elapsed += deltaTime;
            float p = Math.Min(t._elapsed / t._duration, 1);
            t._apply(t._ease == Ease.OutBack ? 1 + 2.70158f * MathF.Pow(p - 1, 3) + 1.70158f * MathF.Pow(p - 1, 2)
                : t._ease == Ease.InOutSine ? (1 - MathF.Cos(MathF.PI * p)) / 2 : p);
            if (p >= 1)
            {
                _running.Remove(t);
            }
        }
    }
}

public static class ShortcutExtensions
{
    public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
    {
        var start = target.localScale;
        return new Tweener(target, duration, p => target.localScale = start + (endValue - start) * p);
    }

    /// <summary>
    /// snapping is ignored here, while in DOTween true rounds the values to whole numbers.
    /// </summary>
    public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping)
    {
        float start = target.position.y;
        return new Tweener(target, duration, p => target.position = new Vector3(target.position.x, start + (endValue - start) * p, target.position.z));
    }

    /// <summary>
    /// elasticity is ignored here, unlike in DOTween.
    /// </summary>
    public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
    {
        var start = target.localScale;
        return new Tweener(target, duration, p => target.localScale = start + punch * (MathF.Sin(p * vibrato * MathF.PI) * (1 - p)));
    }

    public static void DOKill(this Transform target) => Tweener.Kill(target);
}
