// Stand-in for NGUI (the UI kit): labels print their text to the console (when it changes or they are shown), buttons
// and toggles print their name in brackets when they are shown and are clicked by the host (Engine.Click).
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    string mText;

    // A change is printed as "NAME: text" while the label is shown.
    public string text
    {
        get { return mText; }
        set
        {
            if (value == mText)
            {
                return;
            }
            mText = value;
            if (gameObject.activeInHierarchy)
            {
                Engine.Output.WriteLine(name + ": " + value);
            }
        }
    }

    // Shown again, its text is printed as the player sees it.
    protected void OnEnable()
    {
        if (!string.IsNullOrEmpty(mText))
        {
            Engine.Output.WriteLine(name + ": " + mText);
        }
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    bool mEnabled = true;

    public bool isEnabled
    {
        get { return mEnabled; }
        set { mEnabled = value; }
    }

    // Shown, the button is printed as "[NAME]", the name the host clicks it by.
    protected void OnEnable()
    {
        Engine.Output.WriteLine("[" + name + "]");
    }
}

public class UIToggle : MonoBehaviour
{
    // The host's click flips it.
    public bool value { get; set; }

    // Shown, the toggle is printed as "[NAME]", the name the host clicks it by.
    protected void OnEnable()
    {
        Engine.Output.WriteLine("[" + name + "]");
    }
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback callback)
    {
        mCallback = callback;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
    }

    // Replaces the list's delegates with one for the callback.
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        var del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var del in list.ToArray())
        {
            del.Execute();
        }
    }
}

public static class NGUITools
{
    // A copy of the prefab (named as it) under parent; it wakes once it is active in the scene.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        return Object.Clone(prefab, parent.transform, prefab.name);
    }

    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}
