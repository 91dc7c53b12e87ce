/*
 * Finds the best five-card poker hand in a list of card codes by scoring every allowed five-card
 * combination and keeping the highest. GetPokerType splits the cards, Combine enumerates the
 * combinations, Pick keeps the best so far, and Evaluate turns five cards into a comparable long
 * score whose top bits hold the hand type.
 */
using System.Collections.Generic;
using CfgDef;

/// <summary>
/// 牌型。一张牌是 点数 × 10 + 花色：点数 2..14（A 为 14），花色 1..4，0 为没有牌；例如 142 是黑桃 A（花色 2）。
/// Poker 的 num 是点数，tag 是花色数字，ReView 用 num × 10 + tag 存回去。
/// </summary>
public static class CardUtility
{
	static readonly string[] TYPE_NAMES = { "高牌", "一对", "两对", "三条", "顺子", "同花", "葫芦", "四条", "同花顺", "皇家同花顺" };
	const int TEXT_TYPE = 20000060;	// 牌型名的语言表 id：TEXT_TYPE + 牌型

	// 牌面的 sprite 名
	public static string GetPokerSpriteName(int card)
	{
		return "poker_" + card;
	}

	/// <summary>
	/// 最大的五张牌和牌型。德州：手牌和公共牌里任选五张；奥马哈（isOmaha）：手牌（前四张）必须用两张，公共牌用三张。
	/// 不够五张时返回 null。
	/// </summary>
	public static CardTypeTips GetPokerType(List<int> cards, bool isOmaha)
	{
		List<int> hand = new List<int>();
		List<int> board = new List<int>();
		for (int i = 0; i < cards.Count; i++)
		{
			// Zero entries (empty slots) are dropped. In Omaha the first four positions still
			// count by index, so a missing hole card shrinks the hand rather than moving a board
			// card into it.
			if (cards[i] <= 0)
			{
				continue;
			}
			if (isOmaha && i < 4)
			{
				hand.Add(cards[i]);
			}
			else
			{
				board.Add(cards[i]);
			}
		}

		int[] best = null;
		long bestScore = -1;
		if (isOmaha)
		{
			foreach (int[] two in Combine(hand, 2))
			{
				foreach (int[] three in Combine(board, 3))
				{
					int[] five = { two[0], two[1], three[0], three[1], three[2] };
					Pick(five, ref best, ref bestScore);
				}
			}
		}
		else
		{
			foreach (int[] five in Combine(board, 5))
			{
				Pick(five, ref best, ref bestScore);
			}
		}
		if (best == null)
		{
			return null;
		}

		CardTypeTips tips = new CardTypeTips();
		// Shifting off the five 4-bit rank fields leaves the hand type, which also indexes
		// TYPE_NAMES.
		int type = (int)(bestScore >> 20);
		tips.m_strTypeName = StringUtility.Localize(TEXT_TYPE + type, TYPE_NAMES[type]);
		foreach (int card in best)
		{
			// Splits each code back into its suit (last digit, passed as text) and its rank.
			tips.m_lstChooseCard.Add(new Poker((card % 10).ToString(), card / 10));
		}
		return tips;
	}

	private static void Pick(int[] five, ref int[] best, ref long bestScore)
	{
		int[] sorted;
		long score = Evaluate(five, out sorted);
		// The strict comparison keeps the first combination found when scores are equal.
		if (score > bestScore)
		{
			bestScore = score;
			best = sorted;
		}
	}

	// 五张牌的分值：牌型 << 20，再按比较顺序放五个点数（各 4 位）；sorted 为按比较顺序排好的牌
	private static long Evaluate(int[] five, out int[] sorted)
	{
		List<int> list = new List<int>(five);
		Dictionary<int, int> count = new Dictionary<int, int>();
		foreach (int card in list)
		{
			int rank = card / 10;
			count[rank] = count.ContainsKey(rank) ? count[rank] + 1 : 1;
		}
		// 张数多的在前，同张数点数大的在前：葫芦为三张加一对，两对为大对、小对、单张
		list.Sort((a, b) => count[a / 10] != count[b / 10] ? count[b / 10] - count[a / 10] : b / 10 - a / 10 != 0 ? b / 10 - a / 10 : a % 10 - b % 10);

		bool flush = true;
		foreach (int card in list)
		{
			flush &= card % 10 == list[0] % 10;
		}
		// Five distinct ranks that span exactly four make a straight; after the descending sort
		// the first card is the highest.
		bool straight = count.Count == 5 && list[0] / 10 - list[4] / 10 == 4;
		// For A,2,3,4,5 the sorted order is A,5,4,3,2, so the ace is followed by the 5. The ace is
		// moved to the end, giving 5,4,3,2,A.
		if (count.Count == 5 && list[0] / 10 == 14 && list[1] / 10 == 5)
		{
			// A2345：A 当 1，放到最后
			straight = true;
			list.Add(list[0]);
			list.RemoveAt(0);
		}

		int type;
		int top = count[list[0] / 10];
		if (straight && flush)
		{
			// Only an ace-high straight flush is type 9. A straight flush from ace to 5 starts at
			// 5 and stays type 8.
			type = list[0] / 10 == 14 ? 9 : 8;
		}
		else if (top == 4)
		{
			type = 7;
		}
		else if (top == 3 && count.Count == 2)
		{
			type = 6;
		}
		else if (flush)
		{
			type = 5;
		}
		else if (straight)
		{
			type = 4;
		}
		else if (top == 3)
		{
			type = 3;
		}
		else if (top == 2 && count.Count == 3)
		{
			type = 2;
		}
		else if (top == 2)
		{
			type = 1;
		}
		else
		{
			type = 0;
		}

		long score = type;
		foreach (int card in list)
		{
			// 顺子里当 1 用的 A 按 1 比
			int rank = straight && card / 10 == 14 && list[0] / 10 == 5 ? 1 : card / 10;
			// Each rank (2..14) fits in 4 bits, so comparing scores compares the type first, then
			// the ranks in sorted order. For example, a pair of kings with A,9,4 beats a pair of
			// kings with Q,J,10.
			score = (score << 4) | (long)rank;
		}
		sorted = list.ToArray();
		return score;
	}

	// 从 list 里取 k 张的所有组合
	private static IEnumerable<int[]> Combine(List<int> list, int k)
	{
		int n = list.Count;
		if (k > n)
		{
			yield break;
		}
		int[] idx = new int[k];
		for (int i = 0; i < k; i++)
		{
			idx[i] = i;
		}
		while (true)
		{
			int[] pick = new int[k];
			for (int i = 0; i < k; i++)
			{
				pick[i] = list[idx[i]];
			}
			yield return pick;
			int j = k - 1;
			// Finds the rightmost index that can still move; once every index sits at its last
			// position, all combinations have been produced. Indices advance in lexicographic
			// order, e.g. for n 5 and k 3: 012, 013, 014, 023.
			while (j >= 0 && idx[j] == n - k + j)
			{
				j--;
			}
			if (j < 0)
			{
				yield break;
			}
			idx[j]++;
			for (int i = j + 1; i < k; i++)
			{
				idx[i] = idx[i - 1] + 1;
			}
		}
	}
}
