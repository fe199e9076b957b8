// Stand-in for NGUI, the GUI kit the screens are built with: widgets, panels, buttons, the toggle, the
// slider, the skin list's centring and tweens that move their value over time. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public int refreshCount;

    // Rebuilds the panel's widgets (here: counts the rebuilds).
    public void Refresh() { refreshCount++; }
}

// Base of the controls: runs their handlers with the control set as current.
public class UIWidgetContainer : MonoBehaviour
{
    protected static void Notify(List<Action> handlers, Action<bool> setCurrent)
    {
        setCurrent(true);
        try { foreach (var handler in handlers.ToArray()) handler(); }
        finally { setCurrent(false); }
    }
}

public class UIButton : UIWidgetContainer
{
    public static UIButton current;
    public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
    public Color defaultColor = Color.white, hover, pressed, disabledColor;
    public readonly List<Action> onClick = new List<Action>();

    // A touch on the button.
    public void OnClick() { Notify(onClick, on => current = on ? this : null); }
}

public class UIToggle : UIWidgetContainer
{
    public static UIToggle current;
    public bool value;
    public readonly List<Action> onChange = new List<Action>();

    public void Set(bool state, bool notify = true)
    {
        value = state;
        if (notify) Notify(onChange, on => current = on ? this : null);
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;
    public float value;
    public readonly List<Action> onChange = new List<Action>();

    public void Set(float newValue, bool notify = true)
    {
        value = Mathf.Clamp01(newValue);
        if (notify) Notify(onChange, on => current = on ? this : null);
    }

    // Redraws the bar at its value; nothing is drawn here.
    public void ForceUpdate() { }
}

public class UISlider : UIProgressBar { }

// Centres a list on one of its children and reports which one.
public class UICenterOnChild : MonoBehaviour
{
    public Action<GameObject> onCenter;
    public GameObject centeredObject;

    public void CenterOn(Transform target)
    {
        centeredObject = target.gameObject;
        if (onCenter != null) onCenter(centeredObject);
    }
}

// On a list's child: a touch centres the list on it.
public class UICenterOnClick : MonoBehaviour
{
    public void OnClick() { transform.parent.GetComponent<UICenterOnChild>().CenterOn(transform); }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    private float _factor;
    private bool _forward = true;

    public void ResetToBeginning()
    {
        _factor = _forward ? 0f : 1f;
        OnUpdate(_factor);
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void Toggle() { Play(!_forward); }

    private void Play(bool forward)
    {
        _forward = forward;
        enabled = true;
    }

    private void Update()
    {
        _factor = Mathf.Clamp01(_factor + (_forward ? 1f : -1f) * Time.deltaTime / duration);
        OnUpdate(_factor);
        if (_factor == (_forward ? 1f : 0f)) enabled = false;
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    private float _value = 1f;

    // The alpha of the widget or panel beside the tween.
    public float value
    {
        get { return _value; }
        set
        {
            _value = value;
            var widget = GetComponent<UIWidget>();
            if (widget != null) widget.alpha = value;
            var panel = GetComponent<UIPanel>();
            if (panel != null) panel.alpha = value;
        }
    }

    protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}
