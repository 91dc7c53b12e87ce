/*
 * Checks the loaded config tables and text helpers. It covers localization by LanguageID, tables
 * that relocalize rows they have already built, lookups of countries, cities and result codes, the
 * word filter, and cross-checks between tables such as blinds, permissions and seat coordinates.
 * LanguageID is shared static state, so both the constructor and Dispose set it to 1 and a switch
 * made in one test does not carry into the next.
 */
using System.Collections.Generic;
using System.Linq;
using CfgDef;
using Xunit;

namespace Game.Tests
{
    public class ConfigTests : GameTest
    {
        public ConfigTests()
        {
            // The Chinese texts expected below depend on starting in language 1.
            LoginMgr.LanguageID = 1;
        }

        public override void Dispose()
        {
            LoginMgr.LanguageID = 1;
            base.Dispose();
        }

        /// <summary>
        /// Sets the id and then calls UpdateLanguage; the asserts after each call show that
        /// Localize reads the new language only after both steps.
        /// </summary>
        static void SwitchLanguage(int languageID)
        {
            LoginMgr.LanguageID = languageID;
            ConfigMgr.UpdateLanguage();
        }

        [Fact]
        public void LocalizeTakesTheCurrentLanguageOrTheCodeText()
        {
            // A known id gives that id's text in the current language, and an unknown id such as
            // 99999999 gives back the default text passed in, in either language.
            Assert.Equal("提示", StringUtility.Localize(20000020, "提示"));
            Assert.Equal("没有这条", StringUtility.Localize(99999999, "没有这条"));

            SwitchLanguage(2);
            Assert.Equal("Tips", StringUtility.Localize(20000020, "提示"));
            Assert.Equal("没有这条", StringUtility.Localize(99999999, "没有这条"));
        }

        [Fact]
        public void TablesRelocalizeTheirRowsOnLanguageChange()
        {
            CFG_Countrycode china = ConfCountrycode.Instance.GetCfgItemByIDX(1);
            Assert.Equal("中国", china.m_strName);

            SwitchLanguage(2);
            // Rows that were already loaded change only after each table's LanguageChange runs;
            // the china object fetched earlier is then renamed in place.
            ConfCountrycode.Instance.LanguageChange();
            ConfCity.Instance.LanguageChange();
            Assert.Equal("China", china.m_strName);
            Assert.Equal("Beijing", ConfCity.Instance.GetCityName(101));
            // After the change, city lookups by name take the English name and still give the same
            // id.
            Assert.Equal(101, ConfCity.Instance.GetCityItem("Beijing").m_ID);
        }

        [Fact]
        public void ACountryIsTheSameByIndexAndByArea()
        {
            ConfCountrycode conf = ConfCountrycode.Instance;
            CFG_Countrycode china = conf.GetCfgItemByIDX(1);
            Assert.Equal("86", china.m_strCode);
            // GetCfgItemByAreaName takes an index and returns the very same object as
            // GetCfgItemByIDX; the loop checks this for every entry, and -1 gives null.
            Assert.Same(china, conf.GetCfgItemByAreaName(1));
            Assert.Equal("中国香港", conf.GetCfgItemByAreaName(2).m_strName);
            Assert.Equal("852", conf.GetCfgItemByIDX(2).m_strCode);
            foreach (CFG_Countrycode c in conf.GetAllAreaName())
            {
                Assert.Same(conf.GetCfgItemByIDX(c.m_idx), conf.GetCfgItemByAreaName(c.m_idx));
            }
            Assert.Null(conf.GetCfgItemByIDX(-1));
        }

        [Fact]
        public void CitiesComeInTwoLevelsGroupedByType()
        {
            ConfCity conf = ConfCity.Instance;
            Dictionary<int, CFG_City> areas = conf.GetFirstList();
            // The first-level list holds four entries of type 1 followed by four of type 2.
            Assert.Equal(new[] { 1, 1, 1, 1, 2, 2, 2, 2 }, areas.Values.Select(c => c.m_Type));
            Assert.Equal("中国大陆", areas[1].m_Name);

            conf.SelectMotherID = 1;
            // SelectMotherName follows from SelectMotherID.
            Assert.Equal("中国大陆", conf.SelectMotherName);
            Dictionary<int, CFG_City> cities = conf.GetSecoudSubList(conf.SelectMotherID);
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 2 }, cities.Values.Select(c => c.m_Type));
            Assert.Equal("北京", cities[101].m_Name);
            Assert.Equal(new[] { 201, 202, 203 }, conf.GetSecoudSubList(2).Keys);

            Assert.Equal(103, conf.GetCityItem("广州").m_ID);
            Assert.Equal("广州", conf.GetCityName(103));
            // An empty name gives a null item, while id 0 gives an empty string rather than null.
            Assert.Null(conf.GetCityItem(string.Empty));
            Assert.Equal(string.Empty, conf.GetCityName(0));
        }

        [Fact]
        public void AResultCodeHasItsTypeAndText()
        {
            CFG_ResCode sent = Singleton<ConfResCode>.Instance.GetDisByID(301003);
            Assert.Equal(1, sent.m_Type);
            Assert.Equal("申请消息已成功发送", sent.m_Msg);
            Assert.Equal(1, Singleton<ConfResCode>.Instance.GetDisByID(401005).m_Type);
            Assert.Equal(2, Singleton<ConfResCode>.Instance.GetDisByID(100001).m_Type);
            // A code missing from the table gives null, not a default row.
            Assert.Null(Singleton<ConfResCode>.Instance.GetDisByID(123456));
        }

        [Fact]
        public void TheWordFilterCatchesOnlyBannedWords()
        {
            WordFilterMgr filter = WordFilterMgr.Instance;
            Assert.False(filter.IsFilted("德州之夜俱乐部"));
            // An empty string is never flagged; the other cases cover both Chinese and Latin text.
            Assert.False(filter.IsFilted(string.Empty));
            Assert.True(filter.IsFilted("官方客服俱乐部"));
            Assert.True(filter.IsFilted("Fuck club"));
        }

        [Fact]
        public void EveryTableLoadsRowsThatFitEachOther()
        {
            int[] blinds = ConfBlindSet.Instance.GetAllSmallBet();
            Assert.Equal(ConfBlindSet.Instance.GetConfNum(), blinds.Length);
            // For every small blind in the table, the big blind is exactly double, and a
            // permission row keyed by that same small blind exists.
            foreach (int sb in blinds)
            {
                Assert.Equal(sb * 2, ConfBlindSet.Instance.GetBetConfBySmallBet(sb).m_BigBlind);
                Assert.NotNull(Singleton<ConfPromission>.Instance.GetPromission(sb));
            }
            Assert.Equal(2, ConfBlindSet.Instance.GetConfByIDX(1).m_BigBlind);
            // For 2 to 9 seats, every seat index from 1 up to the seat count has coordinates for
            // both flag values, and the last index lies below the centre (negative y).
            for (int seats = 2; seats <= 9; seats++)
            {
                for (int idx = 1; idx <= seats; idx++)
                {
                    Assert.NotNull(ConfRoomCoordinates.Instance.GetLocationConfByIdx(seats, idx, false));
                    Assert.NotNull(ConfRoomCoordinates.Instance.GetLocationConfByIdx(seats, idx, true));
                }
                // 自己的座位在正下方
                Assert.True(ConfRoomCoordinates.Instance.GetLocationConfByIdx(seats, seats, false).m_PlayerInfo.y < 0);
            }

            CFG_Shop oneStar = ConfStore.Instance.GetClubLevelItem(301);
            Assert.Equal(50, oneStar.m_C1_A);
            Assert.Equal(1, oneStar.m_C2_A);
            Assert.Equal(1, ConfStore.Instance.GetShopItem(201).m_C2_A);
            Assert.Equal("vip_card_0", ConfVipCardPic.Instance.GetVipCardPic(201));
            Assert.Equal("6", ConfCharge.Instance.GetChargeItem(1).m_Price);
            Assert.Equal("English", Singleton<ConfLanguage>.Instance.GetCfgItemByIDX(2).m_strName);
            Assert.Equal(0, ConfDelay.Instance.GetTimeCost(1).m_Cost);
            // Time costs at 5 and 9 must be equal.
            Assert.Equal(ConfDelay.Instance.GetTimeCost(5).m_Cost, ConfDelay.Instance.GetTimeCost(9).m_Cost);
            // A buy cost of 0 at 50 and of 20 at 800.
            Assert.Equal(0, Singleton<ConfBuyBlindCost>.Instance.GetBuyCost(50));
            Assert.Equal(20, Singleton<ConfBuyBlindCost>.Instance.GetBuyCost(800));
            Assert.Equal(CFG_Item.ITEM_COIN_ID, ConfAction.Instance.GetExpressionByID(6).m_Cost);
            Assert.Equal(6, ConfAction.Instance.GetExpressionList().Count);
            Assert.Equal(230f, ConfTagColor.Instance.GetRemarkTag((RemarkTagType)1).m_R);
            Assert.Equal(300, ConfFee.Instance.GetCfgByID(1).iCount);
            Assert.Equal("牌桌常客", Singleton<ConfCareer>.Instance.GetCarreName(1200));
        }

        [Fact]
        public void LengthOfByteCountsChineseAsTwoAndLatinAsOne()
        {
            // Traced: the two Chinese characters count 4 and "ab12" counts 4, giving 8; seven
            // Chinese characters give 14, plus "AA" gives 16; null gives 0 rather than throwing.
            Assert.Equal(8, StringUtility.LengthOfByte("德州ab12"));
            Assert.Equal(16, StringUtility.LengthOfByte("德州扑克俱乐部AA"));
            Assert.Equal(17, StringUtility.LengthOfByte("德州扑克俱乐部ABC"));
            Assert.Equal(0, StringUtility.LengthOfByte(null));
        }
    }
}
