/*
 * Checks how PanelManager groups panels, using the "Fullscreen" group from Scene.Group: three
 * panels A, B, C, each with a 0.5 s fade in and out, plus a backdrop. The group keeps at most one
 * active panel, and requests from the panels' own methods, from key P or from the group go through
 * it. UIManager locks input while transitions run. Shown reads each panel's canvas flag and Alpha
 * reads its CanvasGroup alpha.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests
{
    static bool[] Shown(BasePanel[] panels)
    {
        return panels.Select(p => p.m_canvas.enabled).ToArray();
    }

    static float Alpha(Component panel)
    {
        return panel.GetComponent<CanvasGroup>().alpha;
    }

    [Fact]
    public void StartGivesEachPanelItsGroupAndShowsTheStartPanelAndBackdrop()
    {
        Scene.New();
        PanelGroup group = Scene.Group(out BasePanel[] panels);

        for (int i = 0; i < panels.Length; ++i)
        {
            Assert.Same(group, panels[i].GetParentGroup());
            Assert.Equal(i, panels[i].GetGroupIndex());
        }
        Assert.Equal(0, group.m_activePanelIndex);
        Assert.Equal(new[] { true, false, false }, Shown(panels));
        Assert.True(panels[0].IsActive());
        Assert.True(group.m_background.GetComponent<Canvas>().enabled);
    }

    [Fact]
    public void KeyPMovesFullscreenToItsNextPanelAndWrapsAfterTheLast()
    {
        Scene.New();
        PanelGroup group = Scene.Group(out BasePanel[] panels);

        // The key press is read on the next frame. Then, 0.25 s into the 0.5 s crossfade, both
        // canvases are on and each alpha is about 0.5 (checked to one decimal).
        Host.PressKey(KeyCode.P);
        Host.Frame(1 / 60f);
        Host.Run(0.25f);
        Assert.Equal(1, group.m_activePanelIndex);
        Assert.Equal(new[] { true, true, false }, Shown(panels));
        Assert.Equal(0.5f, Alpha(panels[0]), 1);
        Assert.Equal(0.5f, Alpha(panels[1]), 1);

        // At 0.55 s both fades are over, so A's canvas is off.
        Host.Run(0.3f);
        Assert.Equal(new[] { false, true, false }, Shown(panels));
        Assert.False(panels[0].IsActive());
        Assert.Equal(1, Alpha(panels[1]));

        // Two more presses, each given time to finish, go from B to C and then wrap back to A at
        // index 0.
        for (int i = 0; i < 2; ++i)
        {
            Host.PressKey(KeyCode.P);
            Host.Run(0.6f);
        }
        Assert.Equal(0, group.m_activePanelIndex);
        Assert.Equal(new[] { true, false, false }, Shown(panels));
    }

    [Fact]
    public void PanelButtonsGoThroughTheGroupAndSignalTheEndOfTransitions()
    {
        Scene.New();
        PanelGroup group = Scene.Group(out BasePanel[] panels);
        int broughtIn = 0, dismissed = 0;
        panels[2].BringInComplete += () => broughtIn++;
        panels[0].DismissComplete += () => dismissed++;

        // The active index changes at once, but both callbacks wait until the fades end. Bringing
        // in C dismisses A, which was active.
        panels[2].BringIn();
        Assert.Equal(2, group.m_activePanelIndex);
        Assert.Equal((0, 0), (broughtIn, dismissed));
        Host.Run(0.6f);
        Assert.Equal((1, 1), (broughtIn, dismissed));
        Assert.Equal(new[] { false, false, true }, Shown(panels));

        // Toggling the active panel hides it and leaves no panel active (-1); toggling a hidden
        // panel shows it.
        panels[2].Toggle();
        Host.Run(0.6f);
        Assert.Equal(-1, group.m_activePanelIndex);
        Assert.Equal(new[] { false, false, false }, Shown(panels));

        panels[1].Toggle();
        Host.Run(0.6f);
        Assert.Equal(new[] { false, true, false }, Shown(panels));
        panels[1].Dismiss();
        Host.Run(0.6f);
        Assert.Equal(-1, group.m_activePanelIndex);
        Assert.False(panels[1].m_canvas.enabled);

        // A completion callback may start the next transition: A hides itself once it is in.
        panels[0].BringInComplete += panels[0].Dismiss;
        panels[0].BringIn();
        // 1.2 s covers A's 0.5 s fade in and then its 0.5 s fade out, giving A's second dismissal.
        Host.Run(1.2f);
        Assert.Equal(2, dismissed);
        Assert.False(panels[0].m_canvas.enabled);
    }

    [Fact]
    public void InputStaysLockedUntilTheLastPanelTransitionEnds()
    {
        UIManager ui = Scene.New();
        Scene.Group(out BasePanel[] panels);
        // Shortens A's dismiss fade (list 1) to 0.2 s, so A finishes before B's 0.5 s fade in.
        panels[0].GetComponent<TransitionManager>().m_transitions[1].transitions[0].m_time = 0.2f;
        CanvasGroup input = ui.GetComponent<CanvasGroup>();

        panels[1].BringIn();
        Assert.False(input.interactable);
        // Input stays locked after A is done and unlocks only when B's fade also ends, so the lock
        // lasts until every running transition has finished.
        Host.Run(0.3f);
        Assert.False(panels[0].IsTransitioning());
        Assert.False(input.interactable);
        Host.Run(0.3f);
        Assert.True(input.interactable);
        Assert.False(ui.InputLocked());

        // C is hidden while it is still coming in, so its lock passes on to its dismiss.
        panels[2].BringIn();
        panels[0].BringIn();
        Host.Run(0.6f);
        Assert.False(ui.InputLocked());
    }

    [Fact]
    public void BackdropStaysUpWhilePanelsChangeAndFadesOutBeforeItHides()
    {
        Scene.New();
        PanelGroup group = Scene.Group(out BasePanel[] panels);
        Canvas backdrop = group.m_background.GetComponent<Canvas>();

        // While the panels change, the backdrop stays on, with alpha about 0.5 at 0.25 s into its
        // fade.
        panels[1].BringIn();
        Host.Run(0.25f);
        Assert.True(backdrop.enabled);
        Assert.Equal(0.5f, Alpha(backdrop), 1);
        Host.Run(0.3f);
        Assert.True(backdrop.enabled);

        // When the last panel is dismissed, the backdrop fades out and only then turns its canvas
        // off.
        panels[1].Dismiss();
        Host.Run(0.25f);
        Assert.True(backdrop.enabled);
        Assert.Equal(0.5f, Alpha(backdrop), 1);
        Host.Run(0.3f);
        Assert.False(backdrop.enabled);
    }

    [Fact]
    public void GroupKeepsOnePanelAndIgnoresRequestsThatWouldBreakIt()
    {
        Scene.New();
        BasePanel second = Scene.Panel<BasePanel>("Second");
        PanelGroup other = new PanelGroup { m_groupID = "Other", m_panels = new[] { Scene.Panel<BasePanel>("First"), second } };
        // Both panels in the group are set to start active.
        other.m_panels[0].m_startActive = second.m_startActive = true;
        new GameObject("Panels").AddComponent<PanelManager>().m_panelGroups = new[] { other };
        // Standard output is captured because the stub's Log and LogWarning write there.
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Host.Frame(1 / 60f);
        Console.SetOut(stdout);

        Assert.Contains("Multiple panels in same group set to start active, Group ID: Other", log.ToString());
        // The first of the start-active panels is the one kept.
        Assert.Equal(0, other.m_activePanelIndex);

        // Showing the panel that is already shown, or hiding one already hidden, starts no
        // transition.
        other.ShowPanel(other.m_panels[0]);
        other.HidePanel(second);
        Assert.False(other.m_panels[0].IsTransitioning());
        Assert.False(second.IsTransitioning());
        Assert.Equal(0, other.m_activePanelIndex);
        // This scene has only the group "Other", and asking for "Fullscreen" throws instead of
        // being ignored.
        Assert.Throws<NullReferenceException>(() => PanelManager.Instance.MoveToNextPanel("Fullscreen"));
    }

    [Fact]
    public void ExtraUnlocksDoNotStopTheNextLock()
    {
        UIManager ui = Scene.New();
        // Unlocks beyond the locks taken are not banked against a later lock.
        ui.UnlockInput();
        ui.UnlockInput();
        ui.LockInput();
        Assert.True(ui.InputLocked());
        Assert.False(ui.GetComponent<CanvasGroup>().interactable);
    }
}
