/*
 * Lists the configuration singletons to create at start and refreshes localized text when the
 * language changes. Each entry only reads Singleton<T>.Instance, so calling the entry is what
 * creates that table. Array order is therefore the load order, and each entry is one step of the
 * loading bar.
 */
using System;

// 配置管理
public static class ConfigMgr
{
    // 启动时逐个载入的配置（EngineFramework 每帧取一个）
    public static readonly Func<object>[] Tables =
    {
        () => Singleton<BaseDataMgr>.Instance,
        () => Singleton<ConfLanguage>.Instance,
        () => Singleton<ConfCountrycode>.Instance,
        () => Singleton<ConfCity>.Instance,
        () => Singleton<ConfStore>.Instance,
        () => Singleton<ConfVipCardPic>.Instance,
        () => Singleton<ConfCharge>.Instance,
        () => Singleton<ConfResCode>.Instance,
        () => Singleton<ConfCareer>.Instance,
        () => Singleton<ConfBlindSet>.Instance,
        () => Singleton<ConfBuyBlindCost>.Instance,
        () => Singleton<ConfPromission>.Instance,
        () => Singleton<ConfDelay>.Instance,
        () => Singleton<ConfAction>.Instance,
        () => Singleton<ConfRoomCoordinates>.Instance,
        () => Singleton<ConfTagColor>.Instance,
        () => Singleton<ConfFee>.Instance,
        () => Singleton<WordFilterMgr>.Instance,
    };

    // LoginMgr.LanguageID 改变后调用：Localize 改取该语言的文字。
    // 已载入的配置表再由调用者逐个 LanguageChange（UILogin.OnChooseLanguageBack）
    public static void UpdateLanguage()
    {
        Singleton<BaseDataMgr>.Instance.LanguageChange();
    }
}
