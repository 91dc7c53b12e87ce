/*
 * Lets the player select and copy text from an NGUI label on the same object. A press on the label
 * selects its whole text and shows two handle sprites and a copy button. Dragging a handle moves
 * one end of the selection. SelectionStr redraws the highlight, extracts the selected substring
 * and places the handles, and the other handlers call it after changing start or end. Copying
 * strips formatting tags first, through either the copy button or Ctrl+C while the label is
 * selected.
 */
using System;
using System.Text;
using UnityEngine;

public class StringSelectionLabel : MonoBehaviour
{
	public Texture curTexture;

	public Color curColor = Color.white;

	public Color highlightColor = Color.white;

	/// <summary>
	/// Fetched in Start, so every method that uses the label needs Start to have run first.
	/// </summary>
	private UILabel uiLabel;

	private UITexture curUITexture;

	private UITexture highlightUITexture;

	/// <summary>
	/// start and end are character indices into uiLabel.text, and either one may be the larger.
	/// </summary>
	private int start;

	private int end;

	private bool isSelection;

	private bool isActive;

	private string selectStr = string.Empty;

	public UISprite testTexStart;

	public UISprite testTexEnd;

	public GameObject goCopy;

	/// <summary>
	/// True while the handles and copy button are shown; the next label press then closes them
	/// instead of selecting again.
	/// </summary>
	private bool isActiveSelection;

	/// <summary>
	/// Set and cleared by the handle press and release callbacks; they decide which end OnTexDrag
	/// moves.
	/// </summary>
	private bool isClickStart;

	private bool isClickEnd;

	private void Start()
	{
		uiLabel = base.gameObject.GetComponent<UILabel>();
		// Press opens or closes the selection, and select or release marks the label active for
		// the Ctrl+C check in OnGUI.
		UIEventTrigger labelTrigger = uiLabel.gameObject.AddComponent<UIEventTrigger>();
		if (labelTrigger != null)
		{
			EventDelegate.Add(labelTrigger.onPress, onPress);
			EventDelegate.Add(labelTrigger.onSelect, onSelect);
			EventDelegate.Add(labelTrigger.onRelease, onSelect);
		}
		testTexStart.gameObject.SetActive(false);
		testTexEnd.gameObject.SetActive(false);
		goCopy.SetActive(false);
		UIEventTrigger startTrigger = testTexStart.gameObject.GetComponent<UIEventTrigger>();
		if (startTrigger != null)
		{
			EventDelegate.Add(startTrigger.onDrag, OnTexDrag);
		}
		UIEventTrigger endTrigger = testTexEnd.gameObject.GetComponent<UIEventTrigger>();
		if (endTrigger != null)
		{
			EventDelegate.Add(endTrigger.onDrag, OnTexDrag);
		}
	}

	private void OnGUI()
	{
		if (!isActive)
		{
			return;
		}
		bool isControl = (Event.current.modifiers & EventModifiers.Control) != 0;
		// Consuming the event stops other GUI handlers from also seeing this Ctrl+C.
		if (Event.current.keyCode == KeyCode.C && isControl)
		{
			Event.current.Use();
			NGUITools.clipboard = getStringWithInformal(selectStr);
		}
	}

	/// <summary>
	/// Creates the two overlay widgets lazily on the label's object. curUITexture sits one depth
	/// above the label and highlightUITexture one depth below, so the highlight is drawn behind the
	/// text.
	/// </summary>
	private void SelectionStr()
	{
		if (curUITexture == null)
		{
			curUITexture = NGUITools.AddWidget<UITexture>(uiLabel.cachedGameObject);
			curUITexture.mainTexture = curTexture;
			curUITexture.fillGeometry = false;
			curUITexture.pivot = uiLabel.pivot;
			curUITexture.depth = uiLabel.depth + 1;
			curUITexture.SetAnchor(uiLabel.cachedTransform);
		}
		else
		{
			curUITexture.pivot = uiLabel.pivot;
			curUITexture.MarkAsChanged();
		}
		if (highlightUITexture == null)
		{
			highlightUITexture = NGUITools.AddWidget<UITexture>(uiLabel.cachedGameObject);
			highlightUITexture.mainTexture = curTexture;
			highlightUITexture.fillGeometry = false;
			highlightUITexture.pivot = uiLabel.pivot;
			highlightUITexture.depth = uiLabel.depth - 1;
			highlightUITexture.SetAnchor(uiLabel.cachedTransform);
		}
		else
		{
			highlightUITexture.pivot = uiLabel.pivot;
			highlightUITexture.MarkAsChanged();
		}
		// PrintOverlay fills the caret and highlight geometry for the range between start and end.
		uiLabel.PrintOverlay(start, end, curUITexture.geometry, highlightUITexture.geometry, curColor, highlightColor);
		// An empty range makes no highlight vertices, which hides the highlight.
		highlightUITexture.enabled = highlightUITexture.geometry.hasVertices;
		curUITexture.gameObject.SetActive(false);
		int maxIndex = Math.Max(start, end);
		int minIndex = Math.Min(start, end);
		// Min and max let a handle be dragged past the other without a negative length.
		selectStr = uiLabel.text.Substring(minIndex, maxIndex - minIndex);
		if (selectStr.Contains("\n"))
		{
			selectStr = selectStr.Replace("\n", null);
		}
		testTexStart.gameObject.transform.localPosition = CalculateSinglePosition(uiLabel, uiLabel.text, minIndex);
		testTexEnd.gameObject.transform.localPosition = CalculateSinglePosition(uiLabel, uiLabel.text, maxIndex);
		// Moves each handle 2 units left. The start handle rises by fontSize*0.5+8 and the end
		// handle by fontSize*0.5-8, so with fontSize 20 they rise by 18 and 2.
		testTexStart.gameObject.transform.localPosition = new Vector3(testTexStart.gameObject.transform.localPosition.x - 2f, testTexStart.gameObject.transform.localPosition.y + uiLabel.fontSize * 0.5f + 8f, testTexStart.gameObject.transform.localPosition.z);
		testTexEnd.gameObject.transform.localPosition = new Vector3(testTexEnd.gameObject.transform.localPosition.x - 2f, testTexEnd.gameObject.transform.localPosition.y + uiLabel.fontSize * 0.5f - 8f, testTexEnd.gameObject.transform.localPosition.z);
	}

	public void OnClickCopy()
	{
		if (!(selectStr == string.Empty))
		{
			DORSALIO_Clipboard.CopyToClipboard(getStringWithInformal(selectStr));
		}
		CloseCopy();
	}

	public void CloseCopy()
	{
		testTexStart.gameObject.SetActive(false);
		testTexEnd.gameObject.SetActive(false);
		goCopy.SetActive(false);
		// A 0..0 range makes SelectionStr clear the highlight and leave selectStr empty.
		start = 0;
		end = 0;
		SelectionStr();
		isActiveSelection = false;
		curUITexture.gameObject.SetActive(false);
	}

	private void ChangeCurEnable()
	{
		if (curUITexture != null)
		{
			curUITexture.enabled = !curUITexture.enabled;
		}
		curUITexture.enabled = false;
	}

	public void HideSelection()
	{
		if (highlightUITexture != null)
		{
			highlightUITexture.enabled = false;
		}
		if (curUITexture != null)
		{
			curUITexture.enabled = false;
		}
	}

	private void onPress()
	{
		if (!isActiveSelection)
		{
			if (uiLabel.text.Length > 0)
			{
				testTexStart.gameObject.SetActive(true);
				testTexEnd.gameObject.SetActive(true);
				start = 0;
				end = uiLabel.text.Length;
				SelectionStr();
				isActiveSelection = true;
				goCopy.SetActive(true);
				// The copy button is centred between the handles, 60 units above the start handle.
				goCopy.transform.localPosition = new Vector3((testTexStart.gameObject.transform.localPosition.x + testTexEnd.gameObject.transform.localPosition.x) * 0.5f, testTexStart.gameObject.transform.localPosition.y + 60f, goCopy.transform.localPosition.z);
			}
		}
		else
		{
			CloseCopy();
		}
	}

	private void OnTexDrag()
	{
		if (isClickStart)
		{
			// Maps the current UI raycast hit to a character index in the label.
			start = uiLabel.GetCharacterIndexAtPosition(UICamera.lastHit.point, false);
			SelectionStr();
		}
		if (isClickEnd)
		{
			end = uiLabel.GetCharacterIndexAtPosition(UICamera.lastHit.point, false);
			SelectionStr();
		}
		goCopy.transform.localPosition = new Vector3((testTexStart.gameObject.transform.localPosition.x + testTexEnd.gameObject.transform.localPosition.x) * 0.5f, testTexStart.gameObject.transform.localPosition.y + 60f, goCopy.transform.localPosition.z);
	}

	private void onSelect()
	{
		isActive = true;
	}

	public void OnClickStartPress()
	{
		isClickStart = true;
		goCopy.SetActive(false);
	}

	public void OnClickStartRelease()
	{
		isClickStart = false;
		goCopy.SetActive(true);
	}

	public void OnClickEndPress()
	{
		isClickEnd = true;
		goCopy.SetActive(false);
	}

	public void OnClickEndRelease()
	{
		isClickEnd = false;
		goCopy.SetActive(true);
	}

	public void onDeselect()
	{
		isActive = false;
		HideSelection();
	}

	/// <summary>
	/// Removes NGUI-style tags before copying. It removes [b], [i], [s] and [u], any tag whose body
	/// starts with "url", and any six-character body of digits and lowercase letters. For example,
	/// "[ff0000]Hi" becomes "Hi". Every other bracket is kept.
	/// </summary>
	public static string getStringWithInformal(string str)
	{
		string text = string.Empty;
		int length = str.Length;
		int pos;
		for (pos = 0; pos < length; pos++)
		{
			if (str[pos] == '[')
			{
				if (pos + 1 >= length)
				{
					text += str[pos];
					continue;
				}
				char c = str[pos + 1];
				// A bracket followed by a character that encodes to several bytes is kept as
				// literal text.
				if (Encoding.Default.GetBytes(c.ToString()).Length > 1)
				{
					text += str[pos];
					continue;
				}
				// The closing bracket is searched from pos, so the tag body is the text between
				// '[' and the first ']' after it.
				int closeIndex = str.IndexOf(']', pos);
				if (closeIndex < 0)
				{
					text += str[pos];
					continue;
				}
				string body = str.Substring(pos + 1, closeIndex - pos - 1);
				if (body == "b" || body == "i" || body == "s" || body == "u" || body.StartsWith("url"))
				{
					pos = closeIndex;
					continue;
				}
				if (body.Length == 6)
				{
					bool isColorTag = false;
					for (int i = 0; i < body.Length; i++)
					{
						if ((body[i] >= '0' && body[i] <= '9') || (body[i] >= 'a' && body[i] <= 'z'))
						{
							// The tag counts as a color only if all six characters pass, which is
							// reached when i is 5.
							if (i == 5)
							{
								isColorTag = true;
							}
							continue;
						}
						// On the first bad character only the '[' is written. The loop goes on
						// from pos+1, so the rest of the body is copied as normal text.
						text += str[pos];
						break;
					}
					if (isColorTag)
					{
						pos = closeIndex;
					}
					continue;
				}
				text += str[pos];
			}
			else
			{
				text += str[pos];
			}
		}
		return text;
	}

	/// <summary>
	/// Returns the local position of a character, taken from its first vertex in the pair. An index
	/// not in the list, such as the text length, falls back to the x of the last vertex and the y
	/// of the vertex before it, which is the end of the text.
	/// </summary>
	public static Vector2 CalculateSinglePosition(UILabel label, string text, int index)
	{
		BetterList<Vector3> verts = new BetterList<Vector3>();
		BetterList<int> indices = new BetterList<int>();
		UpdateCharacterPosition(label, text, out verts, out indices);
		index = indices.IndexOf(index);
		Vector3 result;
		if (index != -1 && verts.size > index * 2 + 1)
		{
			result = verts[index * 2];
		}
		else
		{
			result = verts[verts.size - 1];
			result = new Vector3(result.x, verts[verts.size - 2].y, result.z);
		}
		return result;
	}

	/// <summary>
	/// Gives the width and height of the box around all character vertices. The box starts at zero
	/// on both axes, so it always contains the origin.
	/// </summary>
	public static Vector2 CalculatePrintedSize(UILabel label, string text)
	{
		float minX = 0f;
		float maxX = 0f;
		float minY = 0f;
		float maxY = 0f;
		BetterList<Vector3> verts = new BetterList<Vector3>();
		BetterList<int> indices = new BetterList<int>();
		UpdateCharacterPosition(label, text, out verts, out indices);
		foreach (Vector3 item in verts)
		{
			if (item.x < minX)
			{
				minX = item.x;
			}
			if (item.x > maxX)
			{
				maxX = item.x;
			}
			if (item.y < minY)
			{
				minY = item.y;
			}
			if (item.y > maxY)
			{
				maxY = item.y;
			}
		}
		return new Vector2(maxX - minX, maxY - minY);
	}

	/// <summary>
	/// Writes str into the label as a side effect, then collects the exact character vertices and
	/// the character index for each.
	/// </summary>
	public static void UpdateCharacterPosition(UILabel label, string str, out BetterList<Vector3> verts, out BetterList<int> indices)
	{
		label.text = str;
		label.UpdateNGUIText();
		BetterList<Vector3> verts2 = new BetterList<Vector3>();
		BetterList<int> indices2 = new BetterList<int>();
		NGUIText.PrintExactCharacterPositions(str, verts2, indices2);
		verts = verts2;
		indices = indices2;
		for (int i = 0; i < verts.size; i++)
		{
			// Adds an offset to each vertex that depends on the label's pivot. For a Center pivot
			// with width 200 and height 40, each vertex gets (-100, 20), and TopLeft adds nothing.
			switch (label.pivot)
			{
			case UIWidget.Pivot.TopLeft:
				verts[i] += new Vector3(0f, 0f, 0f);
				break;
			case UIWidget.Pivot.Top:
				verts[i] += new Vector3(-label.width * 0.5f, 0f, 0f);
				break;
			case UIWidget.Pivot.TopRight:
				verts[i] += new Vector3(-label.width, 0f, 0f);
				break;
			case UIWidget.Pivot.Left:
				verts[i] += new Vector3(0f, label.height * 0.5f, 0f);
				break;
			case UIWidget.Pivot.Center:
				verts[i] += new Vector3(-label.width * 0.5f, label.height * 0.5f, 0f);
				break;
			case UIWidget.Pivot.Right:
				verts[i] += new Vector3(-label.width, label.height * 0.5f, 0f);
				break;
			case UIWidget.Pivot.BottomLeft:
				verts[i] += new Vector3(0f, label.height, 0f);
				break;
			case UIWidget.Pivot.Bottom:
				verts[i] += new Vector3(-label.width * 0.5f, label.height, 0f);
				break;
			case UIWidget.Pivot.BottomRight:
				verts[i] += new Vector3(-label.width, label.height, 0f);
				break;
			}
		}
	}
}
