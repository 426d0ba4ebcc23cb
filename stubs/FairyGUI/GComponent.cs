// Stand-in for FairyGUI's GComponent, Controller and Transition: a component holds its children,
// its controllers (a selected page out of the view's pages) and its transitions (Play calls back
// once the view's duration has passed in frames). ConstructFromXML builds the display list.
using System.Collections.Generic;
using System.Globalization;
using FairyGUI.Utils;

namespace FairyGUI
{
    public delegate void PlayCompleteCallback();

    public class Controller
    {
        public string name;
        public int selectedIndex;
    }

    public class Transition
    {
        public string name;

        /// <summary>
        /// Seconds: the latest end (time + duration) of the view's items.
        /// </summary>
        public float duration;

        public void Play(PlayCompleteCallback onComplete = null)
        {
            GTween.DelayedCall(duration).OnComplete(() => onComplete?.Invoke());
        }
    }

    public class GComponent : GObject
    {
        readonly List<GObject> _children = new List<GObject>();
        readonly List<Transition> _transitions = new List<Transition>();

        public List<Controller> Controllers { get; } = new List<Controller>();

        public int numChildren
        {
            get { return _children.Count; }
        }

        public GObject GetChildAt(int index)
        {
            return _children[index];
        }

        public GObject GetChild(string name)
        {
            return _children.Find(c => c.name == name);
        }

        public Controller GetController(string name)
        {
            return Controllers.Find(c => c.name == name);
        }

        public Transition GetTransition(string name)
        {
            return _transitions.Find(t => t.name == name);
        }

        /// <summary>
        /// Adds the child on top, taking it from its former parent (or moving it to the top).
        /// </summary>
        public GObject AddChild(GObject child)
        {
            child.parent?.RemoveChild(child);
            _children.Add(child);
            child.parent = this;
            return child;
        }

        public GObject RemoveChild(GObject child)
        {
            if (_children.Remove(child))
            {
                child.parent = null;
            }
            return child;
        }

        /// <summary>
        /// Reads the controllers and transitions, then builds the display list: text, image, loader,
        /// graph, group, list, and component (src names a component of the same package). A child's
        /// group="name" names a group among its siblings.
        /// </summary>
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            foreach (XML c in xml.Elements("controller"))
            {
                Controllers.Add(new Controller { name = c.GetAttribute("name") });
            }
            foreach (XML t in xml.Elements("transition"))
            {
                Transition transition = new Transition { name = t.GetAttribute("name") };
                foreach (XML item in t.Elements("item"))
                {
                    float end = Number(item.GetAttribute("time")) + Number(item.GetAttribute("duration"));
                    transition.duration = System.Math.Max(transition.duration, end);
                }
                _transitions.Add(transition);
            }
            XML displayList = xml.GetNode("displayList");
            if (displayList == null)
            {
                return;
            }
            List<XML> elements = displayList.Elements();
            foreach (XML e in elements)
            {
                GObject child;
                switch (e.name)
                {
                    case "component":
                        child = xml.package.CreateObject(e.GetAttribute("src"));
                        break;
                    case "text":
                        child = new GTextField();
                        break;
                    case "image":
                        child = new GImage();
                        break;
                    case "loader":
                        child = new GLoader();
                        break;
                    case "graph":
                        child = new GGraph();
                        break;
                    case "group":
                        child = new GGroup();
                        break;
                    case "list":
                        child = new GList();
                        break;
                    default:
                        throw new System.NotSupportedException("view element " + e.name);
                }
                if (e.name != "component")
                {
                    child.ConstructFromXML(e);
                }
                child.name = e.GetAttribute("name");
                child.visible = e.GetAttribute("visible") != "false";
                AddChild(child);
            }
            for (int i = 0; i < elements.Count; i++)
            {
                string group = elements[i].GetAttribute("group");
                if (group != null)
                {
                    _children[i].group = GetChild(group).asGroup;
                }
            }
        }

        static float Number(string s)
        {
            return s == null ? 0 : float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
