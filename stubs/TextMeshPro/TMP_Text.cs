// Stand-in for TextMesh Pro (TMPro): text components, font assets and colour gradients (plain holders; the character count follows the text).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        readonly TMP_TextInfo info = new TMP_TextInfo();
        string countedText;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public TMP_FontAsset font;
        public float fontSize = 36f;
        public Material fontMaterial;
        public bool enableVertexGradient;
        public TMP_ColorGradient colorGradientPreset;

        // Characters of the text once rich-text tags (<...>) are taken out.
        public TMP_TextInfo textInfo { get { if (countedText != m_text) ForceMeshUpdate(); return info; } }

        public void ForceMeshUpdate()
        {
            countedText = m_text;
            int n = 0;
            for (int i = 0; i < m_text.Length; i++)
            {
                int close = m_text[i] == '<' ? m_text.IndexOf('>', i + 1) : -1;
                if (close > i + 1) i = close; else n++;
            }
            info.characterCount = n;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public class TMP_FontAsset : ScriptableObject
    {
        public Texture2D atlas;
        public List<TMP_FontAsset> fallbackFontAssets = new List<TMP_FontAsset>();
    }

    public class TMP_ColorGradient : ScriptableObject { }
}
