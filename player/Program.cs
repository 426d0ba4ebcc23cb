// The start: stands in for the Unity player. It builds scene 0 and scene 1 in code (the objects
// those scenes hold, with their components), runs frames, reads typed commands from standard input
// and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using FairyGUI;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Kept from BuildArenaScene so that Show can count the ground's children as ring cubes.
    /// </summary>
    static GameObject ground;
    /// <summary>
    /// UI object held by "press a/b" until "release", which clicks it only if it is still on stage;
    /// null when no UI press is held.
    /// </summary>
    static GObject pressed;

    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        // Scene indexes map to the methods that build them, so LoadScene(0) here builds the launch
        // objects before any input is read.
        Engine.Scenes[0] = BuildLaunchScene;
        Engine.Scenes[1] = BuildArenaScene;
        Engine.LoadScene(0);
        string line;
        // The loop ends when the game quits or standard input runs out.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            // Echoing each command puts it in the output ahead of whatever it prints.
            Console.WriteLine("> " + line);
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // A blank line ends the player, as does a false from Command (quit, or a game that
                // quit during the command).
                if (words.Length == 0 || !Command(words))
                {
                    return;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // A missing word (IndexOutOfRangeException), a bad number or an unknown command
                // (FormatException) and an unknown key name (ArgumentException from Enum.Parse)
                // print this and keep reading.
                Console.WriteLine("usage: wait S | click a/b/3 | press X Y | press a/b | move X Y | release | key NAME | show | quit");
            }
        }
    }

    static void BuildLaunchScene()
    {
        new GameObject("AdsManager").AddComponent<AdsManager>();
        new GameObject("MessengerHelper").AddComponent<MessengerHelper>();
        new GameObject("ExitGame").AddComponent<ExitGame>();
        new GameObject("EnterGame").AddComponent<EnterGame>();
    }

    /// <summary>
    /// In an order in which every Start finds what it reads: GameManager (from StartGame) and
    /// EnemyPos before CameraState.
    /// </summary>
    static void BuildArenaScene()
    {
        new GameObject("StartGame").AddComponent<StartGame>();
        BuildEnemyPos();
        new GameObject("MyPlayerTuoLuo").AddComponent<MyPlayerTuoLuo>();
        new GameObject("InputManager").AddComponent<InputManager>();
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraState>();
        // Kept in a field; Show reports its child count as the ring's cubes.
        ground = new GameObject("Ground");
        ground.AddComponent<CreateYuan>();
    }

    /// <summary>
    /// EnemyPos with its 20 tower slots on a ring around the arena.
    /// </summary>
    public static void BuildEnemyPos()
    {
        GameObject slots = new GameObject("EnemyPos");
        for (int i = 0; i < 20; i++)
        {
            // Twenty steps of 18 degrees cover the full circle: slot 5 sits at 90 degrees, which
            // is about (0, 1.3, 12), on a radius of 12 at height 1.3.
            float angle = i * 18 * Mathf.Deg2Rad;
            GameObject slot = new GameObject("pos" + i);
            slot.transform.position = new Vector3(12 * Mathf.Cos(angle), 1.3f, 12 * Mathf.Sin(angle));
            slot.transform.SetParent(slots.transform);
        }
        slots.AddComponent<EnemyPos>();
    }

    /// <summary>
    /// Runs one typed command; false ends the player.
    /// </summary>
    static bool Command(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // Seconds become frames by dividing by the frame time and rounding; with a
                // deltaTime of 0.02, "wait 1" runs 50 frames, and a wait shorter than half a frame
                // runs none.
                Run((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime));
                break;
            case "click":
                // The handlers run at once, then one frame lets the game react.
                Click(words[1]);
                Run(1);
                break;
            case "press":
                if (words.Length == 2)
                {
                    // A press held on a UI object; the release clicks it if it is still shown.
                    pressed = Lookup(words[1]);
                    if (pressed == null)
                    {
                        Console.WriteLine("nothing to press at " + words[1]);
                        break;
                    }
                    // Marks the touch as on the UI, so game input that checks this flag ignores
                    // it.
                    Stage.isTouchOnUI = true;
                }
                else
                {
                    Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
                    // A press on the screen counts as on the UI only while a mask panel is among
                    // GRoot's children.
                    Stage.isTouchOnUI = MaskShown();
                }
                // The position is set first so the frame that sees the button go down also sees
                // where it went down.
                Input.SetMouseButton(true);
                Run(1);
                break;
            case "move":
                Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
                Run(1);
                break;
            case "release":
                Input.SetMouseButton(false);
                Stage.isTouchOnUI = false;
                // An object that left the stage during the hold, for example because its panel
                // closed, gets no click.
                if (pressed != null && pressed.onStage)
                {
                    pressed.onClick.Call();
                }
                pressed = null;
                Run(1);
                break;
            case "key":
                // Key names match KeyCode names, ignoring case.
                Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
                Run(1);
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            default:
                throw new FormatException();
        }
        // A command that made the game quit also ends the loop in Main.
        return !Engine.HasQuit;
    }

    static void Run(int frames)
    {
        // Stops early once the game quits, so a long wait does not run frames after the end.
        for (int i = 0; i < frames && !Engine.HasQuit; i++)
        {
            Engine.Frame();
        }
    }

    static bool MaskShown()
    {
        for (int i = 0; i < GRoot.inst.numChildren; i++)
        {
            if (GRoot.inst.GetChildAt(i).name == "MaskPanel")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Presses and releases the object at that path.
    /// </summary>
    static void Click(string path)
    {
        GObject target = Lookup(path);
        if (target != null)
        {
            target.onClick.Call();
            return;
        }
        Console.WriteLine("nothing to click at " + path);
    }

    /// <summary>
    /// The object at that path, looked up from the top shown panel down; list items are named by
    /// index, and a mask stops the search.
    /// </summary>
    static GObject Lookup(string path)
    {
        // Searches from the topmost root child down; only showing windows are searched, and a mask
        // stops the search, so panels under it cannot be clicked.
        for (int i = GRoot.inst.numChildren - 1; i >= 0; i--)
        {
            GObject top = GRoot.inst.GetChildAt(i);
            if (top.name == "MaskPanel")
            {
                break;
            }
            if (top is Window window && window.isShowing)
            {
                GObject target = Find(window.contentPane, path.Split('/'));
                if (target != null)
                {
                    return target;
                }
            }
        }
        return null;
    }

    static GObject Find(GComponent parent, string[] names)
    {
        GObject obj = parent;
        foreach (string name in names)
        {
            GComponent com = obj as GComponent;
            // For each path segment, a number inside a GList picks the item by index (null when
            // out of range), anything else picks a child by name, and a non-component before the
            // last segment gives null; in "list/3/title", 3 is the fourth item.
            obj = com == null ? null : int.TryParse(name, out int index) && com is GList ? (index < com.numChildren ? com.GetChildAt(index) : null) : com.GetChild(name);
            // A hidden object or one in a hidden group ends the search, just as it would stop a
            // real click.
            if (obj == null || !obj.visible)
            {
                return null;
            }
        }
        return obj;
    }

    /// <summary>
    /// Prints each shown panel with every visible object and its text, title, icon, value or
    /// page, each tip, and the arena: the top, towers, soldiers, coins, the magnet's turn, the
    /// ring's cubes and the leapers' warning markers.
    /// </summary>
    static void Show()
    {
        for (int i = 0; i < GRoot.inst.numChildren; i++)
        {
            GObject top = GRoot.inst.GetChildAt(i);
            // Showing windows list their content, a mask prints only [mask], and other visible
            // root objects such as tips print like panels.
            if (top is Window window)
            {
                if (window.isShowing)
                {
                    Console.WriteLine("[" + window.GetType().Name + "]");
                    ShowChildren(window.contentPane, "");
                }
            }
            else if (top.name == "MaskPanel")
            {
                Console.WriteLine("[mask]");
            }
            else if (top.visible)
            {
                Console.WriteLine("[" + top.GetType().Name + "]");
                ShowChildren(top.asCom, "");
            }
        }
        // Unity's bool conversion makes a destroyed player or instance count as absent, so the
        // arena line appears only in play.
        if (MyPlayerTuoLuo.Instance && MyPlayerTuoLuo.Instance.player)
        {
            PlayerTuoLuo top = MyPlayerTuoLuo.Instance.PlayerTuoLuo;
            // FindAll(t => t) drops towers that are null or destroyed.
            string towers = string.Join(" ", EnemyPos.Instance.random_obj.FindAll(t => t).Select(t => t.transform.position));
            // Clones are counted under their prefab's name: "A", "A(Clone)" and "A(Clone)" print
            // as "A 3".
            string soldiers = string.Join(", ", GameObject.FindGameObjectsWithTag("Enemy").GroupBy(g => g.name.Replace("(Clone)", "")).Select(g => g.Key + " " + g.Count()));
            // Warning markers are found as untagged objects with an AniScale; each prints its
            // material alpha to two decimals.
            var warnings = GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.GetComponent<AniScale>())
                .Select(g => g.GetComponent<MeshRenderer>().material.color.a.ToString("F2", CultureInfo.InvariantCulture)).ToList();
            Console.WriteLine("[arena] top at " + top.transform.position + " facing " + top.transform.forward + (top.wudi_hudun && top.wudi_hudun.activeSelf ? " shielded" : "")
                + "; towers " + towers + "; soldiers " + soldiers + "; coins " + GameObject.FindGameObjectsWithTag("Gold").Length
                + (top.citi && top.citi.activeSelf ? "; magnet turned " + top.citi.transform.localEulerAngles.y.ToString("F1", CultureInfo.InvariantCulture) + "°" : "")
                + (ground && ground.transform.childCount > 0 ? "; ring cubes " + ground.transform.childCount : "")
                + (warnings.Count > 0 ? "; warnings alpha " + string.Join(", ", warnings) : ""));
        }
    }

    static void ShowChildren(GComponent com, string path)
    {
        foreach (Controller c in com.Controllers)
        {
            // Controllers come before the children, each with the index of its selected page.
            Console.WriteLine("  " + path + c.name + " page " + c.selectedIndex);
        }
        for (int i = 0; i < com.numChildren; i++)
        {
            GObject child = com.GetChildAt(i);
            // List items are named by index, matching the numbers that Lookup accepts.
            string name = com is GList ? i.ToString() : child.name;
            // A button's own title and icon children are skipped because its line already shows
            // them as title= and icon=.
            if (!child.visible || com is GButton && (name == "title" || name == "icon"))
            {
                continue;
            }
            string values = "";
            if (child is GButton button)
            {
                values += (string.IsNullOrEmpty(button.title) ? "" : " title=" + button.title)
                    + (string.IsNullOrEmpty(button.icon) ? "" : " icon=" + button.icon) + (button.selected ? " selected" : "");
            }
            else if (child is GProgressBar bar)
            {
                values += " value=" + bar.value;
            }
            else if (child is GLoader loader)
            {
                values += " url=" + loader.url;
            }
            else if (child is GTextField)
            {
                values += " text=" + child.text;
            }
            // Newlines are escaped so each object stays on one output line.
            Console.WriteLine("  " + path + name + values.Replace("\n", "\\n"));
            if (child is GComponent inner)
            {
                // The path prefix makes printed names the same a/b/3 paths that click and press
                // take.
                ShowChildren(inner, path + name + "/");
            }
        }
    }
}
