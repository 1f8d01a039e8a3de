/*
 * Extension helpers for NGUI buttons, labels, sprites and tables, plus small components that copy
 * animatable inspector values onto NGUI widgets and panels. Text and sprite setters only assign
 * and mark the widget changed when the value differs. The button helpers turn an Action into an
 * NGUI EventDelegate by target and method name, so only MonoBehaviour instance methods can be
 * used. The file also holds a tweener that blends through a list of colors.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Unity.Extensions;
using UnityEngine;

public static class NGUIExtensions
{
    /// <summary>
    /// The delegate is rebuilt from its target and method name, so a lambda or static method
    /// without a MonoBehaviour target is rejected with an error.
    /// </summary>
    public static void AddListener(this UIButton button, Action listener)
    {
        if (listener.Target is MonoBehaviour == false)
        {
            Debug.LogError("Trying to add non-MonoBehaviour listener to UIButton. You can't do that.", button);
            return;
        }

        button.onClick.Add(new EventDelegate((MonoBehaviour)listener.Target, listener.Method.Name));
    }

    public static void RemoveListener(this UIButton button, Action listener)
    {
        if (listener.Target is MonoBehaviour == false)
        {
            Debug.LogError("Trying to remove non-MonoBehaviour listener from UIButton. You can't do that.", button);
            return;
        }

        // Every entry with the same target and method name is removed, so duplicates added earlier
        // all go at once.
        button.onClick.RemoveAll(ed => ed.target == (MonoBehaviour)listener.Target && ed.methodName == listener.Method.Name);
    }

    public static void SetText(this UILabel label, string newText)
    {
        if (label == null)
        {
            Debug.LogError("Label == null!");
            return;
        }

        // Equal text is skipped so the label is not marked changed when nothing differs.
        if (label.text != newText)
        {
            label.text = newText;
            label.MarkAsChanged();
        }
    }

    public static void SetText(this UILabel label, int newText)
    {
        var s = newText.ToString();
        SetText(label, s);
    }

    /// <summary>
    /// ToString is called before the null-label check, so a null reference value throws here.
    /// </summary>
    public static void SetText<T>(this UILabel label, T newText)
    {
        var s = newText.ToString();
        SetText(label, s);
    }

    /// <summary>
    /// Same compare-before-assign rule as SetText, applied to the sprite name.
    /// </summary>
    public static void SetSprite(this UISprite sprite, string newSpriteName)
    {
        if (sprite.spriteName != newSpriteName)
        {
            sprite.spriteName = newSpriteName;
            sprite.MarkAsChanged();
        }
    }

    public static void DestroyAllChildren(this UITable table)
    {
        // DestroyImmediate removes the children at once, so the Reposition below already sees an
        // empty table.
        var childs = table.GetChildList();

        foreach (var child in childs)
            UnityEngine.Object.DestroyImmediate(child.gameObject);

        table.Reposition();
    }

    /// <summary>
    /// Existing children are destroyed first, then each transform is moved under the table and the
    /// table is laid out once.
    /// </summary>
    public static void SetItems(this UITable table, IEnumerable<Transform> objects)
    {
        table.DestroyAllChildren();

        foreach (var go in objects)
            go.Reparent(table.transform);

        table.Reposition();
    }
}

/// <summary>
/// Copies alpha onto a UIWidget and/or UIPanel on the same object each LateUpdate, so animating
/// this field drives NGUI alpha. OnEnable caches the components and applies the value once straight
/// away.
/// </summary>
[ExecuteInEditMode]
public class AnimatedAlpha : MonoBehaviour
{
    private UIWidget mWidget;
    private UIPanel mPanel;

    [Range(0f, 1f)]
    public float alpha = 1f;

    void OnEnable() { mWidget = GetComponent<UIWidget>(); mPanel = GetComponent<UIPanel>(); LateUpdate(); }

    void LateUpdate()
    {
        if (mWidget != null) mWidget.alpha = alpha;
        if (mPanel != null) mPanel.alpha = alpha;
    }
}
/// <summary>
/// RequireComponent ensures a UIWidget is present, because LateUpdate uses mWidget without a null
/// check.
/// </summary>
[ExecuteInEditMode, RequireComponent(typeof(UIWidget))]
public class AnimatedColor : MonoBehaviour
{
    private UIWidget mWidget;
    public Color color = Color.white;

    void OnEnable() { mWidget = GetComponent<UIWidget>(); LateUpdate(); }
    void LateUpdate() {  mWidget.color = color; }
}
/// <summary>
/// The float width and height are animatable and are rounded to ints when written to the widget.
/// </summary>
[ExecuteInEditMode]
public class AnimatedWidget : MonoBehaviour
{
    private UIWidget        mWidget;
    public float            width   = 1f;
    public float            height  = 1f;

    void OnEnable()         { mWidget = GetComponent<UIWidget>(); LateUpdate(); }

	void LateUpdate()
	{
		if (mWidget != null)
		{
			mWidget.width  = Mathf.RoundToInt(width);
			mWidget.height = Mathf.RoundToInt(height);
		}
	}
}

/// <summary>
/// Tweens through the whole colors array instead of between two colors. The value is written to a
/// widget, a material and a light, whichever are found.
/// </summary>
[AddComponentMenu("NGUI/Tween/Tween Multi Colors")]
public class TweenColors : UITweener
{
    bool        mCached = false;
    UIWidget    mWidget;
    Material    mMat;
    Light       mLight;
    public Color[] colors = new Color[] {Color.white};

    [System.Obsolete("Use 'value' instead")]
    public Color color
    {
        get
        {
            return this.value;
        }
        set
        {
            this.value = value;
        }
    }
    /// <summary>
    /// A child UIWidget is only looked for when the object has none of a widget, a renderer
    /// material or a light.
    /// </summary>
    void Cache ()
    {
        mCached = true;
        mWidget = GetComponent<UIWidget>();

        Renderer ren = GetComponent<Renderer>();
        if (ren != null) mMat = ren.material;

        mLight = GetComponent<Light>();

        if (mWidget == null && mMat == null && mLight == null)
            mWidget = GetComponentInChildren<UIWidget>();
    }

    public Color value
    {
        get
        {
            if (!mCached) Cache();
            if (mWidget != null) return mWidget.color;
            if (mLight != null) return mLight.color;
            if (mMat != null) return mMat.color;
            // The getter reads the widget first, then the light, then the material, and returns
            // black when none is found.
            return Color.black;
        }
        set
        {
            if (!mCached) Cache();

            if (mWidget != null) mWidget.color = value;
            if (mMat != null) mMat.color = value;

            if (mLight != null)
            {
                mLight.color = value;
                // The light is switched off when its channels add up to 0.01 or less, so a
                // near-black tween darkens it fully.
                mLight.enabled = (value.r + value.g + value.b) > 0.01f;
            }
        }
    }
	
	protected override void OnUpdate (float factor, bool isFinished)
	{
        // Example with 3 colors and factor 0.75: 0.75 × 2 = 1.5, so the index is 1 and the
        // remainder is 0.5, giving halfway between colors[1] and colors[2]. At factor 1 the index
        // is 2 and Min keeps the next index at 2, so the last color is used.
        factor *= colors.Length - 1;
        var indexOfStartColor = Mathf.FloorToInt(factor);
        factor -= indexOfStartColor;
        value = Color.Lerp(colors[indexOfStartColor], colors[Mathf.Min(indexOfStartColor + 1, colors.Length - 1)], factor);
	}

    /// <summary>
    /// Sets up a two-color TweenColor on go from its current value to color. A zero or negative
    /// duration samples the end value at once and disables the tween.
    /// </summary>
    public static TweenColor Begin (GameObject go, float duration, Color color)
    {
        TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    /// <summary>
    /// Appends the current color to the end of the list, and the context menu makes this available
    /// from the inspector.
    /// </summary>
    [ContextMenu("Add current color")]
    public override void SetStartToCurrentValue ()
    {
        Array.Resize(ref colors, colors.Length + 1);
        colors[colors.Length - 1] = value;
    }
}
