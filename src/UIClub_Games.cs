/*
 * Keeps one label row per running game of the selected club in m_dicGame, keyed by room id. _Show
 * rebuilds the rows from ClubManager's run list. UpdateClubGame adds a row or rewrites one,
 * RemoveClubGameObject drops one, and both reposition the grid.
 */
using System.Collections.Generic;
using GameProtocol;
using UnityEngine;

/// <summary>
/// The games running in the open club (ClubManager's DiscoverRunList), a row each, on the club's
/// home page (UIClub_Chat).
/// </summary>
public class UIClub_Games : MonoBehaviour
{
	public UIGrid GameGrid;
	public GameObject GameItem;		// 行模板

	private Dictionary<int, GameObject> m_dicGame = new Dictionary<int, GameObject>();

	public int GameCount
	{
		get { return m_dicGame.Count; }
	}

	public void _Show()
	{
		GameItem.SetActive(false);
		// The keys are copied into a new list because RemoveClubGameObject removes entries from
		// the dictionary during the loop.
		foreach (int room_id in new List<int>(m_dicGame.Keys))
		{
			RemoveClubGameObject(room_id);
		}
		foreach (Discover_Runing run in ClubManager.Instance.GetDiscoverRunList().Values)
		{
			UpdateClubGame(run);
		}
	}

	public void UpdateClubGame(Discover_Runing run)
	{
		// Games of other clubs are skipped, so GameCount counts only the selected club's games.
		if (run.club_id != ClubUtility.SelectClubID)
		{
			return;
		}
		GameObject go;
		// A room already present reuses its row; only the label text is rewritten.
		if (!m_dicGame.TryGetValue(run.room_id, out go))
		{
			go = NGUITools.AddChild(GameGrid.gameObject, GameItem);
			go.name = run.room_id.ToString();
			go.SetActive(true);
			m_dicGame[run.room_id] = go;
		}
		go.GetComponent<UILabel>().text = string.Format(StringUtility.Localize(30030100, "{0}创建了牌局"), run.builder_name);
		GameGrid.Reposition();
	}

	public void RemoveClubGameObject(int room_id)
	{
		GameObject go;
		if (m_dicGame.TryGetValue(room_id, out go))
		{
			m_dicGame.Remove(room_id);
			// 先隐藏：Destroy 到帧末才生效，排列时不算它
			go.SetActive(false);
			Destroy(go);
			GameGrid.Reposition();
		}
	}
}
