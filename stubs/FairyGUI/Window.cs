// Stand-in for FairyGUI's Window: a component shown on GRoot holding its contentPane. Show runs
// OnInit the first time, then OnShown on every Show; Hide, and Dispose of a shown window, run
// OnHide.
namespace FairyGUI
{
    public class Window : GComponent
    {
        GComponent _contentPane;
        bool _inited;

        public GComponent contentPane
        {
            get { return _contentPane; }
            set
            {
                if (_contentPane != null)
                {
                    RemoveChild(_contentPane);
                }
                _contentPane = value;
                if (value != null)
                {
                    AddChild(value);
                }
            }
        }

        public bool isShowing
        {
            get { return parent != null; }
        }

        /// <summary>
        /// A window that is already showing is brought to the top and shown again.
        /// </summary>
        public void Show()
        {
            GRoot.inst.AddChild(this);
            if (!_inited)
            {
                _inited = true;
                OnInit();
            }
            OnShown();
        }

        public void Hide()
        {
            if (isShowing)
            {
                parent.RemoveChild(this);
                OnHide();
            }
        }

        public override void Dispose()
        {
            Hide();
            base.Dispose();
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnShown()
        {
        }

        protected virtual void OnHide()
        {
        }
    }
}
