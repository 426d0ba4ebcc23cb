// Stand-ins for FairyGUI's widgets: GButton (title and icon through its `title` and `icon`
// children; a check button toggles on click), GTextField, GLoader, GImage, GGraph with GoWrapper,
// GGroup, GList (numItems creates the items from defaultItem and renders them) and GProgressBar.
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public delegate void ListItemRenderer(int index, GObject item);

    public class GButton : GComponent
    {
        public readonly EventListener onChanged = new EventListener();

        /// <summary>
        /// Setting it from code fires nothing.
        /// </summary>
        public bool selected;

        string _title;
        string _icon;

        public string title
        {
            get { return GetChild("title")?.text ?? _title; }
            set
            {
                _title = value;
                GObject t = GetChild("title");
                if (t != null)
                {
                    t.text = value;
                }
            }
        }

        public override string text
        {
            get { return title; }
            set { title = value; }
        }

        public override string icon
        {
            get { return GetChild("icon")?.icon ?? _icon; }
            set
            {
                _icon = value;
                GObject i = GetChild("icon");
                if (i != null)
                {
                    i.icon = value;
                }
            }
        }

        /// <summary>
        /// A view whose Button element says mode="Check" makes a click toggle `selected` and fire
        /// onChanged, before the click's other handlers.
        /// </summary>
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            if (xml.GetNode("Button")?.GetAttribute("mode") == "Check")
            {
                onClick.internalCallback = () =>
                {
                    selected = !selected;
                    onChanged.Call();
                };
            }
        }
    }

    public class GTextField : GObject
    {
    }

    public class GLoader : GObject
    {
        public string url;
        public Color color = Color.white;

        public override string icon
        {
            get { return url; }
            set { url = value; }
        }
    }

    public class GImage : GObject
    {
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class GoWrapper
    {
        public GameObject wrapTarget;
        public bool supportStencil;

        public GoWrapper()
        {
        }

        public GoWrapper(GameObject go)
        {
            wrapTarget = go;
        }
    }

    public class GGraph : GObject
    {
        public GoWrapper nativeObject { get; private set; }

        public void SetNativeObject(GoWrapper obj)
        {
            nativeObject = obj;
        }
    }

    public class GGroup : GObject
    {
    }

    public class GProgressBar : GComponent
    {
        public double value;
    }

    /// <summary>
    /// Every item exists as a child (no recycling); SetVirtual changes nothing.
    /// </summary>
    public class GList : GComponent
    {
        public string defaultItem;
        public ListItemRenderer itemRenderer;

        public int numItems
        {
            get { return numChildren; }
            set
            {
                while (numChildren > value)
                {
                    GetChildAt(numChildren - 1).Dispose();
                }
                while (numChildren < value)
                {
                    AddChild(UIPackage.CreateObjectFromURL(defaultItem));
                }
                RefreshVirtualList();
            }
        }

        public void SetVirtual()
        {
        }

        public void RefreshVirtualList()
        {
            for (int i = 0; i < numChildren; i++)
            {
                itemRenderer?.Invoke(i, GetChildAt(i));
            }
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            defaultItem = xml.GetAttribute("defaultItem");
        }
    }
}
