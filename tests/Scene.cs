using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's scene and input are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds objects for a test as a scene holds them, through the engine stand-in.</summary>
static class Scene
{
    /// <summary>An empty scene with the UI root that panels lock input through.</summary>
    public static UIManager New()
    {
        Host.ClearScene();
        return new GameObject("UI").AddComponent<UIManager>();
    }

    public static Transition Fade(float from, float to)
    {
        return new Transition { m_type = Transition.TransitionType.Fade, m_startValue = from, m_endValue = to, m_time = 0.5f };
    }

    /// <summary>A panel or backdrop that fades in and out in 0.5 s.</summary>
    public static T Panel<T>(string name) where T : MonoBehaviour
    {
        GameObject panel = new GameObject(name);
        panel.AddComponent<RectTransform>();
        panel.AddComponent<Canvas>();
        T script = panel.AddComponent<T>();
        TransitionManager transitions = panel.GetComponent<TransitionManager>();
        transitions.m_transitions[(int)TransitionPlacement.BringIn].transitions.Add(Fade(0, 1));
        transitions.m_transitions[(int)TransitionPlacement.Dismiss].transitions.Add(Fade(1, 0));
        return script;
    }

    /// <summary>The group "Fullscreen" of three panels, the first start-active, with its backdrop; its first frame has run.</summary>
    public static PanelGroup Group(out BasePanel[] panels)
    {
        panels = new[] { Panel<BasePanel>("A"), Panel<BasePanel>("B"), Panel<BasePanel>("C") };
        panels[0].m_startActive = true;
        PanelGroup group = new PanelGroup { m_groupID = "Fullscreen", m_panels = panels, m_background = Panel<PanelBackground>("Backdrop") };
        new GameObject("Panels").AddComponent<PanelManager>().m_panelGroups = new[] { group };
        Host.Frame(1 / 60f);
        return group;
    }

    public static RectTransform Item(string name, float width, float height)
    {
        RectTransform item = new GameObject(name).AddComponent<RectTransform>();
        item.sizeDelta = new Vector2(width, height);
        return item;
    }

    /// <summary>A list with padding 10 and spacing 5, woken after its fields are set as a scene loads it.</summary>
    public static ScrollList List(ScrollList.ScrollDirection direction, RectTransform[] sceneItems, params RectTransform[] prefabItems)
    {
        GameObject gameObject = new GameObject("List");
        gameObject.SetActive(false);
        gameObject.AddComponent<RectTransform>();
        ScrollList list = gameObject.AddComponent<ScrollList>();
        list.m_direction = direction;
        list.m_padding = 10;
        list.m_additionalItemSpacing = 5;
        list.m_sceneItems = sceneItems;
        list.m_prefabItems = prefabItems;
        gameObject.SetActive(true);
        return list;
    }

    static GameObject Hidden(string name)
    {
        GameObject display = new GameObject(name);
        display.SetActive(false);
        return display;
    }

    /// <summary>The game with its tutorial and a HUD at alpha 0, with the TutorialShown flag as given.</summary>
    public static TutorialSequence Game(int tutorialShown)
    {
        New();
        PlayerPrefs.SetInt("TutorialShown", tutorialShown);
        new GameObject("Spawner").AddComponent<GiftSpawner>().m_fallTime = 0.5f;
        TutorialSequence tutorial = new GameObject("Tutorial").AddComponent<TutorialSequence>();
        tutorial.m_instruction = new GameObject("Instruction").AddComponent<Text>();
        tutorial.m_tutorialDisplay = Hidden("Tutorial display");
        tutorial.m_stepDisplay = new[] { Hidden("Catch"), Hidden("Swipe"), Hidden("Tap") };
        tutorial.m_hud = new GameObject("HUD").AddComponent<CanvasGroup>();
        tutorial.m_hud.alpha = 0;
        GameManager game = new GameObject("Game").AddComponent<GameManager>();
        game.m_player = new GameObject("Player").AddComponent<Player>();
        game.m_tutorial = tutorial;
        Host.Frame(1 / 60f);
        return tutorial;
    }

    public static void Swipe(float fromY, float toY)
    {
        Host.TouchDown(new Vector2(500, fromY));
        Host.Frame(1 / 60f);
        Host.TouchUp(new Vector2(500, toY));
        Host.Frame(1 / 60f);
    }
}
