/*
 * Shop list entry built on a FairyGUI button. ConstructFromXML caches its children and an empty
 * GoWrapper, and setButtonInfo fills the entry from the cfg_TuoLuoBase row for an id. Ids below
 * 100 show an icon, price and number; ids of 100 and above show a type image taken from the row's
 * Name, plus a 3D model placed in the model graph. A saved flag of 1 shows the entry as owned.
 * Each frame, OnUpdate shows or hides that model by its world height.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class ShopItem : GButton
{
    Controller _c_tuoluo;
    GImage _select;
    GLoader _TL_type;
    GGraph _model;
    GoWrapper _goWrapper;
    int tlid;//脱落ID
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        _c_tuoluo = GetController("c_tuoluo");
        _select = GetChild("select").asImage;
        _TL_type = GetChild("TL_type").asLoader;
        _model = GetChild("model").asGraph;
        _goWrapper = new GoWrapper(null);
    }
    /// <summary>
    /// 设置信息
    /// </summary>
    public void setButtonInfo(int _tuoluoId, int select_TLID)
    {
        TuoLuoBase _tuoLuoUd = DataManager.cfg_TuoLuoBase[_tuoluoId];
        _select.visible = _tuoluoId == select_TLID;
        // The id 100 boundary picks the layout: ids below 100 select page 1 of c_tuoluo, and ids
        // of 100 and above select page 0.
        _c_tuoluo.selectedIndex = _tuoluoId < 100 ? 1 : 0;
        tlid = _tuoluoId;
        // Owned entries hide n5 and the title and show the icon in full colour. Other entries show
        // the icon darkened to black at 0.8 alpha and 26 units higher.
        if (PlayerPrefs.GetInt(DataCounts.Data_tuoluo_id + _tuoluoId) == 1)
        {
            GetChild("n5").visible = false;
            GetChild("title").visible = false;
            GetChild("icon").position = new Vector3(11, 0, 0);
            GetChild("icon").asLoader.color = Color.white;
            GetChild("icon").asLoader.alpha = 1;
        }
        else
        {
            GetChild("n5").visible = true;
            GetChild("title").visible = true;
            GetChild("icon").position = new Vector3(11, -26, 0);
            GetChild("icon").asLoader.color = Color.black;
            GetChild("icon").asLoader.alpha = 0.8f;
        }
        setShowModel(_tuoLuoUd);
        if (_tuoluoId >= 100)
        {            
            GetChild("icon").visible = false;
            _TL_type.url = ResPath.Res_Common + _tuoLuoUd.Name;
        }
        else
        {
            GetChild("icon").visible = true;
            icon = ResPath.Res_Common + _tuoLuoUd.Icon;
            title = _tuoLuoUd.Gold;
            GetChild("number").text = _tuoluoId.ToString();
        }
    }

    public void setShowModel(TuoLuoBase _tuoLuoBase)
    {
        
        if (_tuoLuoBase.ID >= 100)
        {
            // Any earlier model is destroyed first, so each call for a high id loads a fresh copy
            // of the prefab.
            if(_goWrapper.wrapTarget)
            {
                GameObject.Destroy(_goWrapper.wrapTarget);
                _goWrapper.wrapTarget = null;
            }
            if (_goWrapper.wrapTarget == null)
            {
                // The prefab path comes from the row's Icon. Resources.Load returns null for a
                // missing prefab, and Instantiate then throws.
                GameObject _player = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/TuoLuo/gyro_" + _tuoLuoBase.Icon));
                _player.transform.localPosition = new Vector3(0, 0, 500);
                _player.transform.localScale = Vector3.one * 120;
                _player.transform.localEulerAngles = new Vector3(-120, 0, 0);
                _goWrapper.wrapTarget = _player;
                _model.SetNativeObject(_goWrapper);
            }
        }
        else if (_goWrapper.wrapTarget)
        {
            _goWrapper.wrapTarget.gameObject.SetActive(false);
            _goWrapper.supportStencil = true;
        }
    }

    protected override void OnUpdate()
    {
        if (tlid >= 100 && _goWrapper.wrapTarget)
        {
            
            // The model is hidden while its world y is above −2 and shown otherwise, rechecked
            // every frame.
            if (_goWrapper.wrapTarget.transform.position.y > -2)
            {
                _goWrapper.wrapTarget.gameObject.SetActive(false);
            }
            else
            {
                _goWrapper.wrapTarget.gameObject.SetActive(true);
            }
        }
    }
}
