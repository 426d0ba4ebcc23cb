/*
 * Keeps the FairyGUI panels for the current scene in a dictionary keyed by panel type and swaps
 * the whole set between the menu and the game. Each switch disposes the current panels, registers
 * new ones and shows the first. A stack of full-screen mask components is pushed and popped
 * separately. The constructor loads the tip box package and binds two package items to custom
 * classes.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class UIManager
{
    public bool IsGameUIManager; //是否游戏UI界面

    public Dictionary<UIPanelType, BasePanel> UIPanelDict;

    public List<GComponent> PanelMasks = new List<GComponent>();
    public UIPanelType currentGamePanel; //当前游戏窗口

    public UIManager()
    {
        UIPanelDict = new Dictionary<UIPanelType, BasePanel>();
        loadTipBoxUI();
    }

    private void loadTipBoxUI()
    {
        UIPackage.AddPackage("UI/TipBoxUI");
        // These extensions must be set before objects of these items are created, so that FairyGUI
        // builds them as TipBoxUI and ShopItem.
        UIObjectFactory.SetPackageItemExtension("ui://TipBoxUI/Main", typeof(TipBoxUI));
        UIObjectFactory.SetPackageItemExtension("ui://ShopPanel/tuoluoitem", typeof(ShopItem));
    }


    public void ClearDict()
    {
        foreach (var t in UIPanelDict)
        {
            t.Value.Dispose();
        }

        UIPanelDict.Clear();
       
        // Clearing also pops the newest mask, so one open mask is closed along with the panels.
        OnPanelMask(false);
    }
    public void MainUIManager()
    {
        GameManager.Instance.audioSourceManager.ChangeBGM(0, 80);
        IsGameUIManager = false;
        // Clearing first keeps the Add calls below from meeting an existing key.
        if (UIPanelDict.Count != 0)
        {
            ClearDict();
        }

        UIPanelDict.Add(UIPanelType.MainPanel, new MainPanel("MainPanel", UIPanelType.MainPanel, this));

        UIPanelDict.Add(UIPanelType.ShopPanel, new ShopPanel("ShopPanel", UIPanelType.ShopPanel, this));

        UIPanelDict[UIPanelType.MainPanel].Show();
    }

    public void GameUIManager()
    {
        IsGameUIManager = true;
        if (UIPanelDict.Count != 0)
        {
            ClearDict();
        }

        UIPanelDict.Add(UIPanelType.GameFirePanel, new GameFirePanel("GameFirePanel", UIPanelType.GameFirePanel, this));
        UIPanelDict.Add(UIPanelType.GameFuHuoPanel, new GameFuHuoPanel("GameFuHuoPanel", UIPanelType.GameFuHuoPanel, this));
        UIPanelDict.Add(UIPanelType.GameOverPanel, new GameOverPanel("GameOverPanel", UIPanelType.GameOverPanel, this));
       
        UIPanelDict[UIPanelType.GameFirePanel].Show();

    }

    public void OnPanelMask(bool isShow)
    {
        if (isShow)
        {
            GComponent com = UIPackage.CreateObject("Res_Common", "MaskPanel").asCom;
            com.MakeFullScreen();
            GRoot.inst.AddChild(com);
            PanelMasks.Add(com);
        }
        else
        {
            if (PanelMasks.Count > 0)
            {
                // Masks are removed newest first; popping an empty stack does nothing.
                PanelMasks[PanelMasks.Count - 1].Dispose();
                PanelMasks.Remove(PanelMasks[PanelMasks.Count - 1]);
            }
        }
    }

}
