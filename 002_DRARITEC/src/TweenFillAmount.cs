/*
 * Tweens the fill amount of a Filled UISprite on the same object between from and to. FillAmount
 * logs a message and returns 0, or ignores the write, when there is no sprite or its type is not
 * Filled. Begin starts from the current fill; with zero or negative duration it jumps straight to
 * the end value and disables the tween.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween FillAmount")]
public class TweenFillAmount : UITweener
{
    private UISprite _sprite;
    [Range(0f,1f)]
    public float from = 1;
    [Range(0f,1f)]
    public float to = 1;

    public float FillAmount
    {
        get 
        { 
            if (_sprite != null  &&  _sprite.type == UIBasicSprite.Type.Filled)
                return _sprite.fillAmount; 

            Debug.Log ("Can't get FillAmount (wrong sprite type?)");
            return 0; 
        }
        set 
        { 
            if (_sprite != null  &&  _sprite.type == UIBasicSprite.Type.Filled)
                _sprite.fillAmount = value; 
            else
                Debug.Log ("Can't set FillAmount (wrong sprite type?)");
        }
    }

    /// <summary>
    /// _sprite is only set here, so reading FillAmount before Awake finds it null and returns 0.
    /// </summary>
    private void Awake()
    {
        _sprite = GetComponent<UISprite>();
    }

    protected override void OnUpdate (float factor, bool isFinished)
    {
        // Lerp clamps the factor to 0..1; with from 1, to 0 and factor 0.25 the fill becomes 0.75.
        FillAmount = Mathf.Lerp (from, to, factor);
    }

    public static TweenFillAmount Begin (GameObject go, float duration, float fillAmount)
    {
        TweenFillAmount comp = UITweener.Begin<TweenFillAmount>(go, duration);
        comp.from = comp.FillAmount;
        comp.to = fillAmount;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
