/// <summary>
/// The scroll view of the club lists (applicants, members, honor board, search results); the list
/// screens reset its scroll bar to the top. Like NGUI's, it sits on the panel it scrolls.
/// </summary>
public class UICustomScrollView : UIScrollView
{
	void Awake()
	{
		if (GetComponent<UIPanel>() == null)
		{
			gameObject.AddComponent<UIPanel>();
		}
	}
}
