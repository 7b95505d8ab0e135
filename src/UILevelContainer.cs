/*
 * Binds levels to UILevel elements already present in the hierarchy instead of creating new ones.
 * The first Init collects the child UILevels, inactive ones included, and subscribes to their
 * selection. Levels are then given to children in order, and any levels beyond the child count are
 * ignored.
 */
using System;
using System.Collections.Generic;
using Level = LevelController.Level;

public class UILevelContainer : UIContainer<UILevel, Level>
{
    private UILevel[] _childs;
    public UILevel[] Childs
    {
        get
        {
            return _childs;
        }
    }

    public event Action<Level> OnSelectLevel;

    public void Fill(IEnumerable<Level> levels)
    {
        Init(levels);
    }

    protected override void Init(IEnumerable<Level> origins)
    {
        // Children are collected and subscribed once, so repeated Fill calls reuse them without
        // adding handlers twice.
        if (Childs == null || Childs.Length == 0)
        {
            _childs = GetComponentsInChildren<UILevel>(true);
            for (int i = 0; i < Childs.Length; i++)
            {
                Childs[i].OnSelect += OnSelectChild;
            }
        }
        int j = 0;
        foreach (var level in origins)
        {
            if (j < Childs.Length)
                Childs[j++].Origin = level;
        }

        // The key map is rebuilt from the children given a level above, so children left over keep
        // no key.
        GetAllItems().Clear();
        for (int i = 0; i < j; i++)
        {
            // A repeated level Id would make Add throw here.
            GetAllItems().Add(GetKey(Childs[i].Origin), Childs[i]);
        }
    }

    void OnSelectChild(UILevel child)
    {
        // The chosen level is reported first, then every child refreshes its button, sprite and
        // scale.
        OnSelectLevel(child.Origin);
        foreach (var level in Childs)
        {
            level.Refresh();
        }
    }

    protected override string GetKey(Level origin)
    {
        // For example, a level with Id 3 gets the key Level3.
        return string.Format("Level{0}", origin.Id);
    }
}
