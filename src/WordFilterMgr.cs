/*
 * Initiate must load the word list first. IsFilted then returns true at the first listed word
 * found inside the text, and a null or empty text is never filtered.
 */
using System;
using System.Collections.Generic;
using Cfg;
using UnityEngine;

// 屏蔽词：WordFilter.txt 一行一个
public class WordFilterMgr : Singleton<WordFilterMgr>
{
    const string FILE = "WordFilter";

    List<string> lstWord = new List<string>();

    public override bool Initiate()
    {
        TextAsset asset = ConfLoader.LoadText(FILE);
        if (asset == null)
        {
            return false;
        }
        // Trim also removes the \r at the end of CRLF lines, and blank lines are skipped.
        foreach (string line in asset.text.Split('\n'))
        {
            string word = line.Trim();
            if (word.Length > 0)
            {
                lstWord.Add(word);
            }
        }
        // Initiate fails when the file is missing or holds no words.
        return lstWord.Count > 0;
    }

    // 文字中含有屏蔽词（不分大小写）
    public bool IsFilted(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        foreach (string word in lstWord)
        {
            // This is a substring match, so the word "ab" also flags "Cab".
            if (text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
        }
        return false;
    }
}
