/*
 * When built from XML, centres itself on the root view, plays the t_noads transition and disposes
 * itself once that finishes.
 */
using FairyGUI;
using UnityEngine;
/// <summary>
/// 居中浮动提示组件
/// </summary>
public class TipBoxUI : GComponent
{
    public override void ConstructFromXML(FairyGUI.Utils.XML cxml)
    {
        base.ConstructFromXML(cxml);
        position = new Vector3((GRoot.inst.width - width) / 2, (GRoot.inst.height - height) / 2, -1000f);
        GetTransition("t_noads").Play(() => { Dispose(); });
    }

}
