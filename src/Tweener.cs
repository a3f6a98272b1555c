using System;

/// <summary>
/// Easing curves: Tween returns the value eased from start (at elapsed 0) to end (at elapsed equal
/// to duration).
/// </summary>
public class Tweener
{
    public enum Type { Linear, QuadIn, QuadOut, QuadInOut, ElasticOut };

    /// <summary>
    /// a and p are the amplitude and period of ElasticOut; 0 picks the default for either.
    /// </summary>
    public static float Tween(Type type, float elapsed, float start, float end, float duration, float a, float p)
    {
        float change = end - start;
        float t = elapsed / duration;
        switch (type)
        {
            case Type.QuadIn:
                return start + change * t * t;
            case Type.QuadOut:
                return start + change * t * (2 - t);
            case Type.QuadInOut:
                if (t < 0.5f)
                {
                    return start + change * 2 * t * t;
                }
                return start + change * (1 - 2 * (1 - t) * (1 - t));
            case Type.ElasticOut:
                if (t <= 0 || t >= 1)
                {
                    return t <= 0 ? start : end;
                }
                if (p == 0)
                {
                    p = duration * 0.3f;
                }
                // The wave starts where it meets its amplitude, so it overshoots from the start.
                float s;
                if (a == 0 || a < Math.Abs(change))
                {
                    a = change;
                    s = p / 4;
                }
                else
                {
                    s = p / (2 * MathF.PI) * MathF.Asin(change / a);
                }
                return start + change + a * MathF.Pow(2, -10 * t) * MathF.Sin((t * duration - s) * 2 * MathF.PI / p);
            default:
                return start + change * t;
        }
    }
}
