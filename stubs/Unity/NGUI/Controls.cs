// Stand-in for NGUI's controls: UIButtonColor, UIButton, UIToggle, UIProgressBar, UISlider, UIScrollBar, UIInput, UIPopupList.
// Each keeps its value and runs its EventDelegate lists when the value changes or the control is clicked
// (OnClick comes from UICamera.Notify).
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>A disabled button takes no clicks: its collider is switched off, or the script when it has none.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set
        {
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            else enabled = value;
        }
    }

    void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}

public class UIToggle : UIWidgetContainer
{
    public static UIToggle current;
    /// <summary>Toggles of the same non-zero group exclude each other.</summary>
    public int group;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] bool mIsActive;
    bool mStarted;

    /// <summary>Once started, a grouped toggle that cannot be none is not switched off directly, only by another of its group.</summary>
    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (!mStarted) mIsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    void Start()
    {
        mStarted = true;
        if (mIsActive)
        {
            mIsActive = false;
            Set(true);
        }
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
        {
            foreach (UIToggle t in FindObjectsOfType<UIToggle>())
                if (t != this && t.group == group && t.isActiveAndEnabled) t.Set(false);
        }
        mIsActive = state;
        UIToggle previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = previous;
        }
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;
    /// <summary>More than 1: the value snaps to that many evenly spaced steps.</summary>
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected float mValue = 1f;

    /// <summary>0..1, clamped; onChange runs when it changes.</summary>
    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            float before = this.value;
            mValue = v;
            if (before == this.value) return;
            UIProgressBar previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = previous;
            }
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;
    /// <summary>The label that shows the value, or the default text when the value is empty.</summary>
    public UILabel label;
    public int characterLimit;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    [SerializeField] string mValue = "";
    [SerializeField] string mDefaultText = "";
    [SerializeField] bool mInitialized;

    public string value
    {
        get { return mValue; }
        set
        {
            Init();
            value = value ?? "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
            UIInput previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = previous;
            }
        }
    }

    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            Init();
            mDefaultText = value ?? "";
            UpdateLabel();
        }
    }

    /// <summary>Runs onSubmit, as the return key does.</summary>
    public void Submit()
    {
        UIInput previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onSubmit);
        }
        finally
        {
            current = previous;
        }
    }

    // The label's first text becomes the default text, as in a prefab.
    void Init()
    {
        if (mInitialized) return;
        mInitialized = true;
        if (label != null && string.IsNullOrEmpty(mDefaultText)) mDefaultText = label.text;
    }

    void UpdateLabel()
    {
        if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }

    void Start()
    {
        Init();
        UpdateLabel();
    }
}

public class UIPopupList : UIWidgetContainer
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] string mSelectedItem;

    /// <summary>The chosen item; setting a new one runs onChange with current set.</summary>
    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            if (value == null) return;
            UIPopupList previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = previous;
            }
        }
    }

    public void AddItem(string text)
    {
        items.Add(text);
    }

    public void Clear()
    {
        items.Clear();
    }

    void Start()
    {
        if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) value = items[0];
    }

    // The list would open here; choosing is done by setting value.
    void OnClick()
    {
    }
}
