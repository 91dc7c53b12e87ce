/*
 * Declares two plain data holders with public fields and no other behaviour. AssetInfo describes
 * one asset fetched from a remote path, with its local name, version, check string, WWW handle and
 * completion callback; AssetConfigInfo pairs a name and file name with a Unity object and a
 * handler.
 */
using UnityEngine;
using System;
using LitJson;
using System.Security.Cryptography;


namespace AutoUpdateRes
{
    public class AssetInfo
    {
        /// <summary>
        /// 远程服务器路径
        /// </summary>
        public string url;
        /// <summary>
        /// 本地名称
        /// </summary>
        public string assetName;
        /// <summary>
        /// 版本号
        /// </summary>
        public int version;
        /// <summary>
        /// 资源校验
        /// </summary>
        public string crc;
        /// <summary>
        /// www类
        /// </summary>
        public WWW www;
        /// <summary>
        /// 完成回调
        /// </summary>
        public CallbackLoader callbackHandler;
        /// <summary>
        /// String fields start empty rather than null, so a default instance never holds a null
        /// string; the version starts at 0.
        /// </summary>
        public AssetInfo()
        {
            url = string.Empty;
            assetName = string.Empty;
            version = 0;
            crc = string.Empty;
            www = null;
            callbackHandler = null;
        }

        /// <summary>
        /// The WWW handle always starts null here; every other field is copied from the arguments
        /// without checks.
        /// </summary>
        public AssetInfo(string _url, string _name, int _ver, string _crc, CallbackLoader _handler)
        {
            url = _url;
            assetName = _name;
            version = _ver;
            www = null;
            callbackHandler = _handler;
            crc = _crc;;
        }
    }

    public class AssetConfigInfo
    {
        public string name;
        public UnityEngine.Object data;
        public CallbackConfig callHandler;
        public string fileName;
        /// <summary>
        /// Copies all four arguments as given, so any of them may be null.
        /// </summary>
        public AssetConfigInfo(string _name,UnityEngine.Object _data,CallbackConfig _handler,string _fileName)
        {
            name = _name;
            data = _data;
            callHandler = _handler;
            fileName = _fileName;
        }
    }
}
