/*
 * Stands up a test scene and drives it from text commands. Build creates every object inactive
 * through Make, wires the panel, list, tutorial and game scripts together, then activates them in
 * creation order and runs one frame, so each Awake runs before any Start. Main passes each input
 * line to Command, which turns it into Host key, touch and frame calls, or into reflection calls
 * through Call and TryRead. The static fields keep the built scripts for Show.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does what the engine and the game's scene would: builds the scene's objects, activates them,
/// then runs frames and feeds the input typed on standard input, one command a line.
/// </summary>
public static class Example
{
    /// <summary>
    /// Every frame the commands run advances time by this, so wait 0.5 comes to about 30 frames.
    /// </summary>
    const float FrameTime = 1 / 60f;
    const string Usage = "usage: wait SECONDS | key KEY | touch X Y | release X Y | call OBJECT METHOD [ARG...] | show";

    /// <summary>
    /// Objects made with startActive true, in creation order; Build activates exactly these, so
    /// objects left out stay inactive until a script activates them.
    /// </summary>
    static List<GameObject> s_loaded = new List<GameObject>();
    static BasePanel[] s_panels;
    static PanelBackground s_backdrop;
    static ScrollList s_list;
    static TutorialSequence s_tutorial;

    public static void Main()
    {
        Build();
        string line;
        // Reads until end of input; several spaces between words are fine, and a blank line gives
        // an empty array, which Command rejects with the usage.
        while ((line = Console.ReadLine()) != null)
        {
            if (!Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
            {
                Console.WriteLine(Usage);
            }
        }
    }

    /// <summary>Created inactive so its fields can be set before its scripts wake, as a scene loads.</summary>
    static GameObject Make(string name, bool startActive = true)
    {
        GameObject gameObject = new GameObject(name);
        // Until SetActive(true) in Build, no MonoBehaviour added here gets Awake, so Build can
        // fill public fields first.
        gameObject.SetActive(false);
        gameObject.AddComponent<RectTransform>();
        if (startActive)
        {
            s_loaded.Add(gameObject);
        }
        return gameObject;
    }

    static Transition Tween(Transition.TransitionType type, Tweener.Type easing, Vector2 start, Vector2 end, float delay = 0)
    {
        // The float values take the x of each vector, so a Fade from zero to one runs 0 to 1; each
        // transition made here lasts 0.5 s after its delay.
        return new Transition { m_type = type, m_easing = easing, m_startVec2 = start, m_endVec2 = end, m_startValue = start.x, m_endValue = end.x, m_time = 0.5f, m_delay = delay };
    }

    static T Panel<T>(string name, Transition bringIn, Transition dismiss) where T : MonoBehaviour
    {
        GameObject panel = Make(name);
        panel.AddComponent<Canvas>();
        T script = panel.AddComponent<T>();
        // T must bring a TransitionManager with it, or GetComponent returns null and the next line
        // throws; the collections are indexed by TransitionPlacement.
        TransitionManager transitions = panel.GetComponent<TransitionManager>();
        transitions.m_transitions[(int)TransitionPlacement.BringIn].transitions.Add(bringIn);
        transitions.m_transitions[(int)TransitionPlacement.Dismiss].transitions.Add(dismiss);
        return script;
    }

    static RectTransform Item(string name, float height)
    {
        RectTransform item = Make(name).GetComponent<RectTransform>();
        item.sizeDelta = new Vector2(300, height);
        return item;
    }

    static void Build()
    {
        Make("UI").AddComponent<UIManager>();

        // Panel1 slides in from 800 left and out to 800 right, Panel2 scales up with an elastic
        // overshoot, and Panel3 fades, its fade-out waiting 0.2 s.
        Vector2 zero = Vector2.zero, one = new Vector2(1, 1), left = new Vector2(-800, 0), right = new Vector2(800, 0);
        s_panels = new[]
        {
            Panel<BasePanel>("Panel1", Tween(Transition.TransitionType.Translate, Tweener.Type.QuadOut, left, zero), Tween(Transition.TransitionType.Translate, Tweener.Type.QuadIn, zero, right)),
            Panel<BasePanel>("Panel2", Tween(Transition.TransitionType.Scale, Tweener.Type.ElasticOut, zero, one), Tween(Transition.TransitionType.Scale, Tweener.Type.QuadIn, one, zero)),
            Panel<BasePanel>("Panel3", Tween(Transition.TransitionType.Fade, Tweener.Type.QuadInOut, zero, one), Tween(Transition.TransitionType.Fade, Tweener.Type.Linear, one, zero, 0.2f)),
        };
        s_panels[0].m_startActive = true;
        s_backdrop = Panel<PanelBackground>("Backdrop", Tween(Transition.TransitionType.Fade, Tweener.Type.Linear, zero, one), Tween(Transition.TransitionType.Fade, Tweener.Type.Linear, one, zero));
        Make("Panels").AddComponent<PanelManager>().m_panelGroups = new[] { new PanelGroup { m_groupID = "Fullscreen", m_panels = s_panels, m_background = s_backdrop } };

        s_list = Make("List").AddComponent<ScrollList>();
        s_list.m_direction = ScrollList.ScrollDirection.Vertical;
        s_list.m_padding = 10;
        s_list.m_additionalItemSpacing = 5;
        s_list.m_sceneItems = new[] { Item("Item1", 40), Item("Item2", 60) };
        s_list.m_prefabItems = new[] { Item("ItemPrefab", 30) };
        // Held by no field; these are reachable only by name, for example as a GameObject argument
        // of a call command.
        Item("Spare1", 20);
        Item("Spare2", 50);

        Make("Spawner").AddComponent<GiftSpawner>();
        s_tutorial = Make("Tutorial").AddComponent<TutorialSequence>();
        s_tutorial.m_instruction = Make("Instruction").AddComponent<Text>();
        // Made with startActive false, so these displays and their scripts stay inactive after
        // Build until something activates them.
        s_tutorial.m_tutorialDisplay = Make("TutorialDisplay", false);
        s_tutorial.m_stepDisplay = new[] { Make("CatchDisplay", false), Make("SwipeDisplay", false), Make("TapDisplay", false) };
        foreach (GameObject display in s_tutorial.m_stepDisplay)
        {
            // Parented so the step displays count as active only while TutorialDisplay is active
            // too; Show tests activeInHierarchy.
            display.transform.SetParent(s_tutorial.m_tutorialDisplay.transform);
        }
        s_tutorial.m_hud = Make("HUD").AddComponent<CanvasGroup>();
        // The HUD starts hidden; GameManager.Start raises it to 1 when the tutorial was already
        // shown.
        s_tutorial.m_hud.alpha = 0;
        GameManager game = Make("Game").AddComponent<GameManager>();
        game.m_player = Make("Player").AddComponent<Player>();
        game.m_tutorial = s_tutorial;

        // All Awake calls finish here, before the frame below runs any Start, which
        // GameManager.Start needs because it reads GiftSpawner.Instance.
        foreach (GameObject gameObject in s_loaded)
        {
            gameObject.SetActive(true);
        }
        Host.Frame(FrameTime);
    }

    static bool Command(string[] words)
    {
        float seconds;
        KeyCode key;
        switch (words.FirstOrDefault())
        {
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds):
                Host.Run(seconds, FrameTime);
                return true;
            // Case is ignored and a number is accepted as an enum value, so key a and key 1 both
            // give A.
            case "key" when words.Length == 2 && Enum.TryParse(words[1], true, out key):
                Host.PressKey(key);
                // Breaking runs one frame below, so scripts see the input; that frame then clears
                // keys, turns a Began touch into Stationary and drops an Ended one.
                break;
            case "touch" or "release" when words.Length == 3 && TryRead(words[1], typeof(float), out object px) && TryRead(words[2], typeof(float), out object py):
                // Example: touch 100 100 then release 100 400 is a 300 upward swipe, past the
                // player's 200 threshold, so the player moves up a lane once its input is enabled.
                Vector2 point = new Vector2((float)px, (float)py);
                if (words[0] == "touch")
                {
                    Host.TouchDown(point);
                }
                else
                {
                    Host.TouchUp(point);
                }
                break;
            case "call" when words.Length >= 3:
                Call(words[1], words[2], words.Skip(3).ToArray());
                return true;
            case "show" when words.Length == 1:
                Show();
                return true;
            default:
                return false;
        }
        Host.Frame(FrameTime);
        return true;
    }

    /// <summary>What a button's OnClick or another script does: calls the first public method of that name, on the object's components, whose parameters fit the arguments.</summary>
    static void Call(string objectName, string methodName, string[] args)
    {
        GameObject target = GameObject.Find(objectName);
        Component[] components = target == null ? new Component[0] : target.GetComponents<Component>();
        foreach (Component component in components)
        {
            // Components are tried in order, then their public methods with the right argument
            // count; the first whose arguments all parse is invoked.
            foreach (MethodInfo method in component.GetType().GetMethods().Where(m => m.Name == methodName && m.GetParameters().Length == args.Length))
            {
                object[] values = new object[args.Length];
                ParameterInfo[] parameters = method.GetParameters();
                if (Enumerable.Range(0, args.Length).All(i => TryRead(args[i], parameters[i].ParameterType, out values[i])))
                {
                    try
                    {
                        object result = method.Invoke(component, values);
                        if (method.ReturnType != typeof(void))
                        {
                            Console.WriteLine(result);
                        }
                    }
                    catch (TargetInvocationException e)
                    {
                        // An exception from the called method is logged by message only, and the
                        // call still ends here.
                        Debug.LogError(e.InnerException.Message);
                    }
                    return;
                }
            }
        }
        Console.WriteLine("No object " + objectName + " with a public method " + methodName + " that takes those arguments");
    }

    /// <summary>An argument is a number, true or false, a GameObject's name, or else text.</summary>
    static bool TryRead(string arg, Type type, out object value)
    {
        int whole;
        float number;
        bool flag;
        // Starting from the text means a string or object parameter accepts any argument, while a
        // failed parse leaves a string the final check rejects.
        value = arg;
        if (type == typeof(int) && int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
        {
            value = whole;
        }
        else if (type == typeof(float) && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
        {
            value = number;
        }
        else if (type == typeof(bool) && bool.TryParse(arg, out flag))
        {
            value = flag;
        }
        else if (type == typeof(GameObject))
        {
            // No active object of that name gives null, which the final check turns into false.
            value = GameObject.Find(arg);
        }
        else if (type.IsEnum && Enum.TryParse(type, arg, out object kind))
        {
            value = kind;
        }
        // Example: 3.5 for an int parameter stays a string, so this returns false and a float
        // overload can still match.
        return value != null && type.IsInstanceOfType(value);
    }

    static string Alpha(Component component)
    {
        // Needs a CanvasGroup on the object; F2 with the invariant culture prints 0.5 as 0.50.
        return component.GetComponent<CanvasGroup>().alpha.ToString("F2", CultureInfo.InvariantCulture);
    }

    /// <summary>Prints what the screen would show.</summary>
    static void Show()
    {
        foreach (BasePanel panel in s_panels)
        {
            Console.WriteLine(panel.name + ": " + (panel.m_canvas.enabled ? "shown" : "hidden") + ", " + (panel.IsActive() ? "active" : "inactive") + ", position " + panel.transform.localPosition + ", scale " + panel.transform.localScale + ", alpha " + Alpha(panel));
        }
        Console.WriteLine("Backdrop: " + (s_backdrop.GetComponent<Canvas>().enabled ? "shown" : "hidden") + ", alpha " + Alpha(s_backdrop));
        Console.WriteLine("Input: " + (UIManager.Instance.InputLocked() ? "locked" : "free"));
        IEnumerable<string> items = Enumerable.Range(0, s_list.Count()).Select(i => s_list.GetItem(i).name + " at " + s_list.GetItem(i).GetComponent<RectTransform>().anchoredPosition);
        Console.WriteLine("List: " + string.Join(", ", items) + "; content size " + s_list.GetComponent<ScrollRect>().content.sizeDelta);
        // A GameObject's ToString gives its name here, so this lists the displays active in the
        // hierarchy, TutorialDisplay first.
        IEnumerable<GameObject> displays = s_tutorial.m_stepDisplay.Prepend(s_tutorial.m_tutorialDisplay).Where(d => d.activeInHierarchy);
        Console.WriteLine("Tutorial: \"" + s_tutorial.m_instruction.text + "\"; displays on: " + string.Join(", ", displays));
        Player player = GameManager.Instance.m_player;
        Console.WriteLine("Player: lane " + player.GetCurrentLane() + (player.IsMoving() ? ", moving" : ", still") + (player.IsHoldingGift() ? ", holding a gift" : ", empty hands") + "; score " + GameManager.Instance.GetScore() + "; HUD alpha " + Alpha(s_tutorial.m_hud));
    }
}
