// Stand-in for FairyGUI's GObject, the base of every UI object, and EventListener: plain state
// (name, parent, visibility, position, size, alpha, text, icon), click listeners that the player
// fires with Call(), and a virtual OnUpdate that the stage calls each frame while the object is on
// stage.
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public delegate void EventCallback0();

    public class EventListener
    {
        EventCallback0 _callbacks;

        /// <summary>
        /// The object's own handler (a check button's toggle): runs first, and Set keeps it.
        /// </summary>
        internal EventCallback0 internalCallback;

        public void Add(EventCallback0 callback)
        {
            _callbacks += callback;
        }

        public void Set(EventCallback0 callback)
        {
            _callbacks = callback;
        }

        public void Call()
        {
            internalCallback?.Invoke();
            _callbacks?.Invoke();
        }
    }

    public class GObject
    {
        public string name = "";
        public Vector3 position;
        public float alpha = 1;
        public float width;
        public float height;
        public GGroup group;
        public readonly EventListener onClick = new EventListener();
        bool _visible = true;
        string _text;
        string _icon;

        public GComponent parent { get; internal set; }

        /// <summary>
        /// A member of a hidden group counts as hidden.
        /// </summary>
        public bool visible
        {
            get { return _visible && (group == null || group.visible); }
            set { _visible = value; }
        }

        public virtual string text
        {
            get { return _text; }
            set { _text = value; }
        }

        public virtual string icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        /// <summary>
        /// True while the object's top ancestor is GRoot.
        /// </summary>
        public bool onStage
        {
            get
            {
                GObject p = this;
                while (p.parent != null)
                {
                    p = p.parent;
                }
                return p == GRoot.inst;
            }
        }

        public GComponent asCom { get { return this as GComponent; } }
        public GButton asButton { get { return this as GButton; } }
        public GTextField asTextField { get { return this as GTextField; } }
        public GLoader asLoader { get { return this as GLoader; } }
        public GImage asImage { get { return this as GImage; } }
        public GGraph asGraph { get { return this as GGraph; } }
        public GGroup asGroup { get { return this as GGroup; } }
        public GList asList { get { return this as GList; } }
        public GProgressBar asProgress { get { return this as GProgressBar; } }

        public void MakeFullScreen()
        {
            width = GRoot.inst.width;
            height = GRoot.inst.height;
        }

        /// <summary>
        /// Reads what the view gives this object; the base reads size="w,h".
        /// </summary>
        public virtual void ConstructFromXML(XML xml)
        {
            string size = xml.GetAttribute("size");
            if (size != null)
            {
                string[] wh = size.Split(',');
                width = float.Parse(wh[0], System.Globalization.CultureInfo.InvariantCulture);
                height = float.Parse(wh[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Takes the object off its parent, and so off stage; a component keeps its children.
        /// </summary>
        public virtual void Dispose()
        {
            parent?.RemoveChild(this);
        }

        protected virtual void OnUpdate()
        {
        }

        internal void CallUpdate()
        {
            OnUpdate();
        }
    }
}
