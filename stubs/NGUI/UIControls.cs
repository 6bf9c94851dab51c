// Stand-in for NGUI: EventDelegate, UIProgressBar, UISlider and UIInput (value + onChange).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Setting a progress bar's value (clamped to 0..1) or an input's text runs its onChange delegates
/// only on change, with current pointing at the sender and restored afterwards.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    public EventDelegate(Callback callback)
    {
        _callback = callback;
    }

    public void Execute()
    {
        if (_callback != null)
        {
            _callback();
        }
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Execute();
        }
    }
}

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private float _value = 1f;

    public float value
    {
        get { return _value; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (clamped == _value)
            {
                return;
            }
            _value = clamped;
            var previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private string _value = "";

    public string value
    {
        get { return _value; }
        set
        {
            if (value == _value)
            {
                return;
            }
            _value = value;
            var previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
}
