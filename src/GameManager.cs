/*
 * Keeps a scene-persistent GameManager singleton that holds shared game state and owns the audio
 * and UI managers. Awake keeps the first instance and destroys later ones. The kept instance loads
 * FairyGUI packages, sets the design resolution and button sound, then builds AudioSourceManager
 * and UIManager. Update counts openAds_time up every frame.
 */
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using MoreMountains.NiceVibrations;
using SwwGZS.Mob;
using UnityEngine;
using UnityEngine.Serialization;


/// <summary>
/// 游戏管理类
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager _instance;

    [HideInInspector]
    public bool isInGame;//是否进入游戏标记

    public UIManager currentUiManager;

    [FormerlySerializedAs("_audioSourceManager")]
    public AudioSourceManager audioSourceManager;
    public AudioSource audioSource;
    public AudioClip[] AudioClips;
    public int game_level;

    /// <summary>
    /// BigInteger lets attack values grow past the range of long.
    /// </summary>
    public System.Numerics.BigInteger play_attack;

    public float openAds_time;
    public int select_wuqi_id;
    public int success_failed=1;
    public float super_leng = 0;
    public float speed_max = 1;
    public float attack_max;
    public static GameManager Instance
    {
        get
        {
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    private void Awake()
    {
        // A missing key reads as level 0; this runs before the duplicate check.
        game_level = PlayerPrefs.GetInt(DataCounts.Data_Game_Level);
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
            MMVibrationManager.iOSInitializeHaptics();
        }
        else
        {
            // Destroy takes effect at the end of the frame, so a duplicate leaves Awake here.
            Destroy(gameObject);
            return;
        }
         
        UIPackage.AddPackage("UI/Res_Common");
        UIPackage.AddPackage("UI/AudioClips");
  

      
      

        // Sets a 1080x1920 design resolution matched by width or height.
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        UIConfig.buttonSound = (NAudioClip)UIPackage.GetItemAssetByURL("ui://AudioClips/Button");
        Stage.inst.soundVolume = 0.3f;
        // Order matters: ChangeBGM starts clip 0 at 0.8 volume first, because ReadAudioState's
        // StopAudio only pauses music that is already playing.
        if (audioSourceManager == null)
        {
            audioSource = GetComponent<AudioSource>();
            audioSourceManager = new AudioSourceManager(this);
            audioSourceManager.ChangeBGM(0, 80);
            audioSourceManager.ReadAudioState();
        }
        if (currentUiManager == null)
        {
            currentUiManager = new UIManager();
            currentUiManager.MainUIManager();
        }
    }
    private void Update()
    {
        // Counts up by frame time and is never reset in this class.
        openAds_time += Time.deltaTime;
    }



}
