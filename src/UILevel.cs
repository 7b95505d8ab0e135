/*
 * Button for one level. Refresh enables the button unless the level is locked, shows the completed
 * sprite for a complete level and enlarges the element when it is the current level. A click runs
 * Select, which enlarges the element at once and raises OnSelect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Level = LevelController.Level;
using State = LevelController.State;

public class UILevel : UIObject<Level>
{
    [SerializeField]
    private float _selectedScale = 1.3f;

    [SerializeField]
    private Sprite _spriteDefault, _spriteCompleted;
    [SerializeField]
    private Image _image;

    public event Action<UILevel> OnSelect;

    private Button _button;

    void Awake()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(Select);
    }

    protected override void OnOriginSet()
    {
        Refresh();
    }

    public void Refresh()
    {
        // Checks against the State enum the file aliases as State, written here in full.
        _button.interactable = Origin.State != LevelController.State.Locked;
        _image.sprite = Origin.State == State.Complete ? _spriteCompleted : _spriteDefault;
        SetSelected(Origin.Id == LevelController.Instance.CurrLevelId);
    }

    private void Select()
    {
        SetSelected(true);
        if (OnSelect != null)
            OnSelect(this);
    }

    void SetSelected(bool selected)
    {
        // Selected means uniform scale _selectedScale, for example 1.3 on each axis; otherwise the
        // scale returns to one.
        transform.localScale = (selected) ? Vector3.one * _selectedScale : Vector3.one;
    }
}
