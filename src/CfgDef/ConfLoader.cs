/*
 * Reads configuration JSON from Resources and maps it to typed rows with LitJson.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Cfg
{
    // 读取配置表：Resources/SetupRes/Config/<name>.json，内容为行对象的数组，键即字段名
    public static class ConfLoader
    {
        public const string PATH = "SetupRes/Config/";

        public static TextAsset LoadText(string name)
        {
            TextAsset asset = Resources.Load(PATH + name) as TextAsset;
            if (asset == null)
            {
                // Logs the error and returns null, leaving the decision to the caller. LoadRows
                // turns this into an empty list, which makes each table's Initiate return false.
                Debug.LogError("config not found: " + PATH + name);
            }
            return asset;
        }

        public static List<T> LoadRows<T>(string name)
        {
            TextAsset asset = LoadText(name);
            if (asset == null)
            {
                return new List<T>();
            }
            // Malformed JSON is not caught here.
            return JsonMapper.ToObject<List<T>>(asset.text);
        }
    }
}
