using System;
using System.Collections.Generic;
using System.Linq;

using TMPro;

using UnityEngine;

public class TextStyleComponent : MonoBehaviour
{
    protected TMP_Text _text;
    public TMP_Text Text
    {
        get
        {
            return _text = _text ?? GetComponent<TMP_Text>();
        }
    }

    protected List<TMP_Text> _childTexts;

    public bool applyOnAwake = false;
    public bool applyToChilds = false;

    public string styleName;
    public TextStyleBase textStyle;
    private TextStyleBase _cachedStyle;

    private void Awake()
    {
        // Includes this object's own text and is captured once, so children added later are
        // missed.
        _childTexts = GetComponentsInChildren<TMP_Text>().ToList();
        if (applyOnAwake)
        {
            ApplyStyle();
        }
    }

    [ContextMenu("Apply Style")]
    public void ApplyStyle()
    {
        // textStyle wins. Otherwise, for example, styleName "Title" loads "TextStyles/Title".
        _cachedStyle = textStyle ?? ResourceManager.GetResource<TextStyleBase>(String.Format("TextStyles/{0}", styleName));

        // The child list is filled in Awake, or here when Awake has not run (the context menu in
        // edit mode). Without a style nothing is applied, as in the branch below.
        if (applyToChilds && _cachedStyle != null)
        {
            _childTexts = _childTexts ?? GetComponentsInChildren<TMP_Text>().ToList();
            foreach (var t in _childTexts)
            {
                _cachedStyle.ApplyStyle(t);
                // Rebuilds the mesh now instead of waiting for the next canvas update.
                t.ForceMeshUpdate();
            }
        }
        else if (Text != null && _cachedStyle != null)
        {
            _cachedStyle.ApplyStyle(Text);
        }
    }
}
