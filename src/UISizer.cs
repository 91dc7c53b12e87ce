/*
 * Lays child transforms end to end along one direction using NGUI widget bounds, puts padding
 * between them, and records the outer edges of the stack in four properties. The children are the
 * active entries of mChildrenAssign or, if that list is empty, the active direct children, which
 * can be sorted by name. They are cached in mChildren until Reposition clears the cache. A
 * Reposition call that arrives before Awake only sets repositionNow, and LateUpdate then runs it;
 * Start always runs it once. The ExecuteInEditMode attribute also runs this in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Automatically spaces out child objects using the specified axis.
/// </summary>

[AddComponentMenu("NGUI/Interaction/UISizer")]
[ExecuteInEditMode]
public class UISizer : MonoBehaviour
{
	public enum eDirection
	{
		left,
		right,
		up,
		bottom,
	}

    /// <summary>
    /// With up, each child's top is placed at a running y that falls from 0. With bottom, each
    /// child's bottom is placed at a rising y. With left, each left edge is placed at a rising x,
    /// and with right each right edge at a falling x.
    /// </summary>
    public eDirection dir = eDirection.up;
    public float padding = 0f;
	public bool sorted = false;
	public bool repositionNow = false;
	public List<Transform> mChildrenAssign = new List<Transform>();
    /// <summary>
    /// Only the two properties on the axis of dir are set by a pass; all four are zeroed when there
    /// are no children.
    /// </summary>
    public float fVerticalUp { get; private set; }
    public float fVerticalDown { get; private set; }
    public float fHorizLeft { get; private set; }
    public float fHorizRight { get; private set; }
    /// <summary>
    /// Want to be notified when the children are repositioned? Set your callback here!
    /// </summary>

    public OnReposition onReposition;
    public delegate void OnReposition();

	private List<Transform> mChildren = new List<Transform>();

    bool mStarted = false;

	static public int SortByName (Transform a, Transform b) { return string.Compare(a.name, b.name); }


	/// <summary>
	/// Returns the list of children to reposition by grid.
	/// </summary>

	public List<Transform> children
	{
		get
		{
			// The cache is filled only when empty; Reposition clears it before each pass.
			if (mChildren.Count == 0)
			{
				if (mChildrenAssign.Count > 0)
				{
					// The assigned list keeps its own order, since sorted applies only to direct
					// children.
					mChildren.AddRange(mChildrenAssign.FindAll(tr => tr.gameObject.activeInHierarchy));
				}
				else
				{
					Transform myTrans = transform;
					mChildren.Clear();

					for (int i = 0; i < myTrans.childCount; ++i)
					{
						Transform t = myTrans.GetChild(i);
						if (t && t.gameObject && t.gameObject.activeInHierarchy) mChildren.Add(t);
					}

					if (sorted) mChildren.Sort(SortByName);
				}
			}
			return mChildren;
		}
	}

	/// <summary>
	/// Recalculate the position of all objects.
	/// </summary>

	void RepositionVariableSize (List<Transform> children)
	{
		if (dir == eDirection.up)
		{
			float y = 0f;

			for (int i = 0, imax = children.Count; i < imax; ++i)
			{
				Transform t = children[i];
				Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, t);
				// For example, with padding 10 and a first child whose max.y is 20 and height is
				// 40, the offset is -20, its top lands at 0, and y becomes -50, where the next top
				// is placed.
				float offset = y - b.max.y;
				Vector3 pos = t.localPosition;
				pos.y += offset;
				t.localPosition = pos;
				y -= (b.size.y);
				y -= padding;
			}
		}
		else if (dir == eDirection.bottom)
		{
			float y = 0f;

			for (int i = 0, imax = children.Count; i < imax; ++i)
			{
				Transform t = children[i];
				Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, t);
				float offset = y - b.min.y;
				Vector3 pos = t.localPosition;
				pos.y += offset;
				t.localPosition = pos;
                y += (b.size.y);
				y += padding;
			}
		}
		else if (dir == eDirection.left)
		{
            float x = 0f;

            for (int i = 0, imax = children.Count; i < imax; ++i)
            {
                Transform t = children[i];
                Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, t);
                float offset = x - b.min.x;
                Vector3 pos = t.localPosition;
                pos.x += offset;
                t.localPosition = pos;
                x += (b.size.x);
                x += padding;
            }
		}
		else if (dir == eDirection.right)
        {
            float x = 0f;

            for (int i = 0, imax = children.Count; i < imax; ++i)
            {
                Transform t = children[i];
                Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, t);
                float offset = x - b.max.x;
                Vector3 pos = t.localPosition;
                pos.x += offset;
                t.localPosition = pos;
                x -= (b.size.x);
                x -= padding;
            }
		}

        // The extents are reset to zero on an empty list, as when every child is inactive.
        if (children.Count == 0)
        {
            fVerticalDown = fVerticalUp = fHorizRight = fHorizLeft = 0;
            return;
        }

      
        // Bounds are measured again after the move, so the extents show the final positions.
        Bounds firstBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, children[0]);
        Bounds lastBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, children[children.Count - 1]);
        if (dir == eDirection.left)
        {
            fHorizLeft = firstBounds.min.x;
            fHorizRight = lastBounds.max.x;
        }
        else if (dir == eDirection.right)
        {
            fHorizLeft = lastBounds.min.x;
            fHorizRight = firstBounds.max.x ;
        }
        else if (dir == eDirection.up)
        {
            fVerticalUp = firstBounds.max.y;
            fVerticalDown = lastBounds.min.y;
        }
        else if (dir == eDirection.bottom)
        {
            fVerticalUp = lastBounds.max.y;
            fVerticalDown = firstBounds.min.y;
        }
	}
    
	/// <summary>
	/// Reposition the children.
	/// </summary>

	public void Reposition()
	{
        // mStarted is set in Awake.
        if (mStarted)
        {
			mChildren.Clear();
            RepositionVariableSize(children);

			// Notify the listener(s)
			if (onReposition != null) onReposition();
        }
        else
        {
            repositionNow = true;
        }
	}

    void Awake()
    {
        mStarted = true;
    }

    void Start()
    {
        Reposition();
    }

    void LateUpdate()
    {
        if (repositionNow)
        {
            // The flag is cleared before repositioning, so a pending request runs only once.
            repositionNow = false;
            Reposition();
        }
    }
}
