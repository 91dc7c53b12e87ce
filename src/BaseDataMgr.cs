/*
 * Loads the text table for the current language into an id-to-text map and serves lookups by
 * numeric id. LanguageChange must run whenever LoginMgr.LanguageID changes; Initiate runs it once
 * at startup.
 */
using System.Collections.Generic;
using Cfg;
using LitJson;
using UnityEngine;

// 基础数据：当前语言（LoginMgr.LanguageID）的文字表。
// LanguageText.json 为 { 语言 id: { 文字 id: 文字 } }；中文就写在代码里，表中可以没有
public class BaseDataMgr : Singleton<BaseDataMgr>
{
    const string TEXT_FILE = "LanguageText";

    int loadedLanguage = -1;
    Dictionary<int, string> dicText = new Dictionary<int, string>();

    public override bool Initiate()
    {
        LanguageChange();
        return true;
    }

    // 语言改变：载入 LoginMgr.LanguageID 的文字表（已是该语言时不做事）
    public void LanguageChange()
    {
        if (loadedLanguage == LoginMgr.LanguageID)
        {
            return;
        }
        // The language is recorded and the map is cleared before loading. If the file or the
        // language entry is missing, the map stays empty, and a second call for the same language
        // does not retry.
        loadedLanguage = LoginMgr.LanguageID;
        dicText = new Dictionary<int, string>();

        TextAsset asset = ConfLoader.LoadText(TEXT_FILE);
        if (asset == null)
        {
            return;
        }
        Dictionary<string, Dictionary<string, string>> all = JsonMapper.ToObject<Dictionary<string, Dictionary<string, string>>>(asset.text);
        Dictionary<string, string> texts;
        if (!all.TryGetValue(loadedLanguage.ToString(), out texts))
        {
            return;
        }
        foreach (KeyValuePair<string, string> pair in texts)
        {
            int id;
            // Keys that do not parse as integers are skipped.
            if (int.TryParse(pair.Key, out id))
            {
                dicText[id] = pair.Value;
            }
        }
    }

    // 当前语言下的文字，没有时为 null
    public string GetText(int id)
    {
        string text;
        return dicText.TryGetValue(id, out text) ? text : null;
    }
}
