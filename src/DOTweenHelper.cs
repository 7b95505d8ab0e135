/*
 * Builds self-playing DOTween sequences that flicker a sprite to a tint and back to white a given
 * number of times; a null renderer returns null.
 */
using DG.Tweening;
using UnityEngine;

public static class DOTweenHelper
{
    public static Color HalfRed = new Color(1f,0.5f,0.5f,1);    

    public static Sequence MakeSpriteRedFlicker(SpriteRenderer sr, int fliks, float duration)
    {
        if (sr == null)
        {
            return null;
        }
        
        var seq = DOTween.Sequence();
        // Each loop holds two tweens, so each takes duration/(fliks*2); 3 flicks over 1.2 s give
        // 0.2 s per half and 1.2 s in total.
        seq.Append(sr.DOColor(HalfRed,duration/(fliks*2)));
        // The sprite ends on white, not on the color it had before.
        seq.Append(sr.DOColor(Color.white,duration/(fliks*2)));
        seq.SetLoops(fliks);
        // The sequence kills itself when done, so the returned reference is only good until it
        // finishes.
        seq.SetAutoKill();
        seq.Play();
        return seq;
    }

    public static Color Transparent = new Color(1f, 1f, 1f, 0f);
    public static Sequence MakeSpriteTransparentFlicker(SpriteRenderer sr, int fliks, float duration)
    {
        if (sr == null)
        {
            return null;
        }
        
        var seq = DOTween.Sequence();
        seq.Append(sr.DOColor(Transparent,duration/(fliks*2)));
        seq.Append(sr.DOColor(Color.white,duration/(fliks*2)));
        seq.SetLoops(fliks);
        seq.SetAutoKill();
        seq.Play();
        return seq;
    }
}
