/// <summary>
/// One value per panel class; UIManager keys its panels by these.
/// </summary>
public enum UIPanelType
{
    MainPanel,
    ShopPanel,
    SetPanel,
    GameFirePanel,
    GameFuHuoPanel,
    GameOverPanel
}
