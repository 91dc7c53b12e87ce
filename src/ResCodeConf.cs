using UnityEngine;

public class ResCodeConf : Singleton<ResCodeConf>
{
    /// <summary>
    /// 返回预先定义的错误信息
    /// 如果没有，则返回空
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public string GetMsg(int code)
    {
        // Always returns empty, so callers never get a predefined message.
        return string.Empty;
    }
}
