/*
 * Fills the popup list on Awake with the localized text for key, clearing it first and adding one
 * item per newline-separated line.
 */
using System;
using UnityEngine;

public class PublicTipsItem : MonoBehaviour 
{
    public int key;
    public UIPopupList poplist;

    void Awake()
    {
        string text = StringUtility.Localize(key, string.Empty);
        if (poplist)
        {
            poplist.Clear();
            //一行一行的解析
            string[] lines = text.Split('\n');
            foreach (string line in lines)
            {
                poplist.AddItem(line);
            }
        }
    }
}
