using FairyGUI;

/// <summary>
/// Base of the game's panels: a window whose content is the `Main` component of the package
/// UI/&lt;packageName&gt;, built the first time it is shown. Panels switch through ToOtherPanel, which
/// can put a mask under the panel it opens; that panel takes the mask away when it closes itself.
/// </summary>
public class BasePanel : Window
{
    protected string _packageName;
    protected UIPanelType _panelType;
    protected UIManager _uiManager;

    /// <summary>
    /// Set when this panel was opened over a mask that it must take away on ToCloseSelfUI.
    /// </summary>
    bool _openedWithMask;

    public BasePanel(string packageName, UIPanelType type, UIManager uiManager)
    {
        _packageName = packageName;
        _panelType = type;
        _uiManager = uiManager;
    }

    protected override void OnInit()
    {
        UIPackage.AddPackage("UI/" + _packageName);
        GComponent main = UIPackage.CreateObject(_packageName, "Main").asCom;
        main.MakeFullScreen();
        contentPane = main;
        OnInitPannel();
    }

    /// <summary>
    /// Runs once, when contentPane is built; panels look up their children here.
    /// </summary>
    protected virtual void OnInitPannel()
    {
    }

    /// <summary>
    /// Closes this panel when closeSelf, puts a mask on top when mask, then shows the panel of
    /// that type.
    /// </summary>
    public void ToOtherPanel(UIPanelType type, bool closeSelf, bool mask = false)
    {
        if (closeSelf)
        {
            ToCloseSelfUI();
        }
        BasePanel panel = _uiManager.UIPanelDict[type];
        if (mask)
        {
            _uiManager.OnPanelMask(true);
            panel._openedWithMask = true;
        }
        panel.Show();
    }

    /// <summary>
    /// Hides this panel and takes away the mask that was put under it when it was opened.
    /// </summary>
    public void ToCloseSelfUI()
    {
        Hide();
        if (_openedWithMask)
        {
            _openedWithMask = false;
            _uiManager.OnPanelMask(false);
        }
    }

    /// <summary>
    /// The content grows from 80% to full screen size in 0.2 seconds.
    /// </summary>
    public void OnScaleShow()
    {
        GTween.To(0.8f, 1f, 0.2f).OnUpdate(tweener =>
        {
            contentPane.width = GRoot.inst.width * tweener.value.x;
            contentPane.height = GRoot.inst.height * tweener.value.x;
        });
    }

    /// <summary>
    /// Shows a floating tip with that text; it plays its transition and disposes itself.
    /// </summary>
    public void OnSendTipBoxUI(string text)
    {
        GComponent tip = UIPackage.CreateObject("TipBoxUI", "Main").asCom;
        tip.GetChild("title").text = text;
        GRoot.inst.AddChild(tip);
    }
}
