/*
 * Settings panel that scales in when shown and returns to MainPanel through btn_back.
 */
using FairyGUI;
using UnityEngine;

public class SetPanel : BasePanel
{
    public SetPanel(string packageName, UIPanelType uiPanelTypeype, UIManager uiManager) : base(packageName, uiPanelTypeype, uiManager)
    {
    }

    protected override void OnInitPannel()
    {
        contentPane.GetChild("btn_back").onClick.Add(() =>
        {
            ToOtherPanel(UIPanelType.MainPanel, true, false);
        });
    }
    protected override void OnShown()
    {
        OnScaleShow();
    }
    /// <summary>
    /// Plays audio when the saved state is 1 and stops it for any other value, including 0 for an
    /// unset key.
    /// </summary>
    void OnChengAudioVitate()
    {
        if (PlayerPrefs.GetInt(DataCounts.Data_audio_state) == 1)
        {
            GameManager.Instance.audioSourceManager.PlayAudio();
        }
        else
        {
            GameManager.Instance.audioSourceManager.StopAudio();
        }
        PlayerPrefs.GetInt(DataCounts.Data_vitate_state);
    }
}
