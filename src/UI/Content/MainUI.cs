/*
 * Single MainUI instance that exposes the canvas controller and is kept alive across scene loads.
 */
using Misc;
using UI.Core;
using UnityEngine;

namespace UI.Content
{
    public class MainUI : Singleton<MainUI>
    {
        public UICanvasController Controller;

        protected override void Init()
        {
            base.Init();
            DontDestroyOnLoad(gameObject);
        }
    }
}
