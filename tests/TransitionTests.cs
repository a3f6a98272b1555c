/*
 * Checks TransitionManager and Tweener timing by stepping frames with Host.Frame. Manager clears
 * the scene, gives one object a RectTransform and a TransitionManager, and fills its BringIn list
 * with the given transitions. The easing cases trace Tweener.Tween from 10 to 20 over 1 s.
 */
using UnityEngine;
using Xunit;

public class TransitionTests
{
    static TransitionManager Manager(params Transition[] transitions)
    {
        Scene.New();
        GameObject gameObject = new GameObject("Panel");
        gameObject.AddComponent<RectTransform>();
        TransitionManager manager = gameObject.AddComponent<TransitionManager>();
        manager.m_transitions[(int)TransitionPlacement.BringIn].transitions.AddRange(transitions);
        return manager;
    }

    [Fact]
    public void TransitionsMoveAlongTheirEasingAfterTheirDelayAndCallBackOnce()
    {
        TransitionManager manager = Manager(
            new Transition { m_type = Transition.TransitionType.Translate, m_startVec2 = new Vector2(0, 0), m_endVec2 = new Vector2(100, 0), m_time = 1 },
            new Transition { m_type = Transition.TransitionType.Scale, m_easing = Tweener.Type.QuadIn, m_startVec2 = new Vector2(0, 0), m_endVec2 = new Vector2(2, 2), m_time = 1, m_delay = 0.5f },
            new Transition { m_type = Transition.TransitionType.Fade, m_easing = Tweener.Type.QuadOut, m_startValue = 1, m_endValue = 0, m_time = 0.5f });
        RectTransform rect = manager.GetComponent<RectTransform>();
        CanvasGroup group = manager.GetComponent<CanvasGroup>();
        int completed = 0;

        // At 0.25 s: the linear translate is at 25. The scale, delayed by 0.5 s, has not touched
        // the scale yet. The QuadOut fade is at 1 - (1 - 0.5²... progress 1 - 0.5² = 0.75, so
        // alpha is 1 - 0.75 = 0.25.
        manager.PlayTransition(TransitionPlacement.BringIn, () => completed++);
        Host.Frame(0.25f);
        Assert.Equal(new Vector3(25, 0, 0), rect.localPosition);
        Assert.Equal(Vector3.one, rect.localScale);
        Assert.Equal(0.25f, group.alpha);
        // At 1 s: the scale is 0.5 s into its QuadIn run, 0.5² × 2 = 0.5, and z is 0 from the
        // Vector2 values. It runs until 1.5 s, so the transition is still going and the callback
        // has not run.
        Host.Frame(0.75f);
        Assert.Equal(new Vector3(100, 0, 0), rect.localPosition);
        Assert.Equal(new Vector3(0.5f, 0.5f, 0), rect.localScale);
        Assert.Equal(0, group.alpha);
        Assert.True(manager.IsTransitioning());
        Assert.Equal(0, completed);

        // Once the scale has ended at (2, 2, 0), the callback has run exactly once.
        Host.Frame(1);
        Host.Frame(1);
        Assert.Equal(new Vector3(2, 2, 0), rect.localScale);
        Assert.False(manager.IsTransitioning());
        Assert.Equal(1, completed);
    }

    [Fact]
    public void UnscaledTransitionsRunWhileTimeIsStopped()
    {
        TransitionManager manager = Manager(new Transition { m_type = Transition.TransitionType.Fade, m_startValue = 0, m_endValue = 1, m_time = 1 });
        manager.GetComponent<CanvasGroup>().alpha = 0;
        Time.timeScale = 0;

        // With time scale 0 a scaled fade makes no progress. Set to unscaled, it reaches half of
        // its 1 s run after 0.5 s.
        manager.PlayTransition(TransitionPlacement.BringIn, null);
        Host.Frame(0.5f);
        Assert.Equal(0, manager.GetComponent<CanvasGroup>().alpha);
        manager.m_unscaledTime = true;
        Host.Frame(0.5f);
        Assert.Equal(0.5f, manager.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void WithNoTransitionTheCallbackRunsAtOnce()
    {
        TransitionManager manager = Manager();
        bool completed = false;
        // An empty Dismiss list calls the callback inside PlayTransition itself.
        manager.PlayTransition(TransitionPlacement.Dismiss, () => completed = true);
        Assert.True(completed);
        Assert.False(manager.IsTransitioning());
    }

    [Theory]
    [InlineData(Tweener.Type.Linear, 0.5f, 15)]
    [InlineData(Tweener.Type.QuadIn, 0.5f, 12.5f)]
    [InlineData(Tweener.Type.QuadOut, 0.5f, 17.5f)]
    [InlineData(Tweener.Type.QuadInOut, 0.25f, 11.25f)]
    [InlineData(Tweener.Type.QuadInOut, 0.75f, 18.75f)]
    [InlineData(Tweener.Type.ElasticOut, 0.1f, 22.5f)]
    public void EasingsRunFromStartToEnd(Tweener.Type type, float elapsed, float expected)
    {
        // Worked values: QuadIn 10 + 10 × 0.25, QuadOut 10 + 10 × 0.75, QuadInOut 10 + 10 × 2 ×
        // 0.25² at 0.25 s and 10 + 10 × (1 - 2 × 0.25²) at 0.75 s. ElasticOut overshoots to 22.5
        // early and still ends at 20.
        Assert.Equal(10, Tweener.Tween(type, 0, 10, 20, 1, 0, 0), 4);
        Assert.Equal(expected, Tweener.Tween(type, elapsed, 10, 20, 1, 0, 0), 4);
        Assert.Equal(20, Tweener.Tween(type, 1, 10, 20, 1, 0, 0), 4);
    }
}
