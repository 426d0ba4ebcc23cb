// Stand-in for FairyGUI's Stage and GRoot, with UIConfig, UIContentScaler and NAudioClip. At first
// use a kept GameObject gets a StageEngine, whose Update each frame calls OnUpdate on every object
// on stage and advances GTween tweens (and so transitions) by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class StageEngine : MonoBehaviour
    {
        static StageEngine _engine;

        internal static void Ensure()
        {
            if (_engine == null)
            {
                GameObject go = new GameObject("Stage");
                Object.DontDestroyOnLoad(go);
                _engine = go.AddComponent<StageEngine>();
            }
        }

        /// <summary>
        /// Walks a snapshot of the GRoot tree, since handlers show and dispose objects; an object
        /// that has left the stage meanwhile is skipped.
        /// </summary>
        void Update()
        {
            List<GObject> all = new List<GObject>();
            Collect(GRoot.inst, all);
            foreach (GObject obj in all)
            {
                if (obj.onStage)
                {
                    obj.CallUpdate();
                }
            }
            GTween.Advance(Time.deltaTime);
        }

        static void Collect(GObject obj, List<GObject> all)
        {
            all.Add(obj);
            GComponent com = obj as GComponent;
            for (int i = 0; com != null && i < com.numChildren; i++)
            {
                Collect(com.GetChildAt(i), all);
            }
        }
    }

    public class Stage
    {
        static Stage _inst;

        public float soundVolume = 1;

        public static Stage inst
        {
            get
            {
                StageEngine.Ensure();
                return _inst ??= new Stage();
            }
        }

        /// <summary>
        /// Whether the current touch is on a UI object; the player sets it.
        /// </summary>
        public static bool isTouchOnUI { get; set; }
    }

    public class GRoot : GComponent
    {
        static GRoot _inst;

        public static GRoot inst
        {
            get
            {
                StageEngine.Ensure();
                return _inst ??= new GRoot { name = "GRoot" };
            }
        }

        /// <summary>
        /// The screen is taken to be the design resolution, so the root gets that size.
        /// </summary>
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY, UIContentScaler.ScreenMatchMode screenMatchMode)
        {
            width = designResolutionX;
            height = designResolutionY;
        }
    }

    public class UIContentScaler
    {
        public enum ScreenMatchMode
        {
            MatchWidthOrHeight,
            MatchWidth,
            MatchHeight
        }
    }

    public static class UIConfig
    {
        public static NAudioClip buttonSound;
    }

    public class NAudioClip
    {
        public AudioClip nativeClip;

        public NAudioClip(AudioClip audioClip)
        {
            nativeClip = audioClip;
        }
    }
}
