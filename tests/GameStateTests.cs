using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameStateTests
{
    static GameCore Core => GameCore.Instance;
    const string Short = "金钱不足!\\n是否观看广告获取金钱?";

    static string[] Shop(Game g) => g.Screen().Where(l => l.StartsWith("tappable Shop/")).Select(l => l.Split(' ')[1]).ToArray();

    static void Arcade(Game g) => g.Run("click BeginButton", "wait 3", "click AddMoneyBTN", "click BuildButton", "wait 1",
        "click EventButton1#5", "click FacilityDialog/EventButton", "click EventButton1#9", "click FacilityDialog/EventButton",
        "click EventButton1#2", "click FacilityDialog/EventButton", "click EventButton1#8", "click FacilityDialog/EventButton",
        "click FacilityPanel/CloseButton", "wait 1");

    static void Away(Game g, int seconds)
    {
        g.Run("quit");
        var prefs = JsonNode.Parse(File.ReadAllText(g.PrefsPath));
        var save = JsonNode.Parse((string)prefs["strings"]["SAVE_DATA"]);
        save["SaveTime"] = (long)save["SaveTime"] - seconds;
        prefs["strings"]["SAVE_DATA"] = save.ToJsonString();
        File.WriteAllText(g.PrefsPath, prefs.ToJsonString());
        g.Start();
        g.Begin();
    }

    [Fact]
    public void NewGameShowsStartMoneyFreeFacilitiesAndPopularity()
    {
        using var g = new Game();
        g.Begin();
        Assert.Equal("5000", g.Text("GamingPanel/MoneyText"));
        Assert.Equal(new[] { "Shop/2001", "Shop/2003", "Shop/2006", "Shop/2007" }, Shop(g));
        Assert.Equal(new[] { 1, 0, 1, 0, 0, 1, 1, 0, 0 }, Core.FacilityLevelInfos.Select(i => i.Level));
        Assert.Equal("26", g.Text("GamingPanel/PopularityText"));
    }

    [Fact]
    public void PopularityFollowsLookInUseLevelAndItems()
    {
        using var g = new Game();
        g.Run("click BeginButton", "wait 3", "click AddMoneyBTN", "click BuildButton", "wait 1",
            "click EventButton2#1", "click FacilityDialog/EventButton");
        Assert.Equal(26, Core.Popularity);
        g.Run("click EventButton2#1");
        Assert.Equal(31, Core.Popularity);
        g.Run("click EventButton1#1");
        Assert.Equal(26, Core.Popularity);
        g.Run("click EventButton1#9", "click FacilityDialog/EventButton", "click FacilityPanel/CloseButton", "wait 1",
            "click GoodsButton", "wait 1", "click GoodsItem(Clone)#2", "click UnlockButton");
        Assert.Equal("33", g.Text("GamingPanel/PopularityText"));
    }

    [Fact]
    public void QuitAndStartResumeTheWholeState()
    {
        using var g = new Game();
        Arcade(g);
        g.Run("click GoodsButton", "wait 1", "click GoodsItem(Clone)#1", "type CountInput 30", "click PurchaseButton",
            "click GoodsDialog/SelfButton", "click GoodsItem(Clone)#2", "click UnlockButton", "click GoodsDialog/SelfButton",
            "click GoodsPanel/CloseButton", "wait 1", "tap 2003", "wait 1", "click StockParent/ShelfItem(Clone)",
            "click SnacksPanel/CloseButton", "click BuildButton", "wait 1", "click EventButton2#1",
            "click FacilityDialog/EventButton", "click EventButton2#1", "click FacilityPanel/CloseButton", "wait 61");
        var money = Core.Money;
        g.Run("enter FloatObject(Clone)");
        Assert.True(Core.Money > money);
        g.Run("wait 10", "click GoodsButton", "wait 1", "click GoodsItem(Clone)#2", "type CountInput 3", "click PurchaseButton");
        Assert.Equal(10, Core.ArcadeSaveData.TotalIncome);
        Assert.Contains(Core.ShelfMoneyList, m => m.Money > 0);
        string State() => Regex.Replace(PlayerPrefs.GetString("SAVE_DATA"), "\"SaveTime\":\\d+", "") + string.Join("\n",
            g.Screen().Where(l => l.StartsWith("sprite Shop/") || l.Contains("/MoneyText") || l.Contains("/PopularityText")));
        var before = State();
        g.Run("quit");
        g.Start();
        g.Run("click BeginButton", "wait 3");
        Assert.Equal(before, State());
    }

    [Fact]
    public void AddMoneyPaysWithATipThatGoes()
    {
        using var g = new Game();
        g.Begin();
        g.Run("click AddMoneyBTN", "click AddMoneyBTN");
        Assert.Equal("20.5万", g.Text("GamingPanel/MoneyText"));
        Assert.Equal("感谢您的支持!获得10万金钱!", g.Text("TipBar/Bar/MessageText"));
        g.Run("wait 2.4");
        Assert.Equal("感谢您的支持!获得10万金钱!", g.Text("TipBar/Bar/MessageText"));
        g.Run("wait 1");
        Assert.Null(g.Text("TipBar/Bar/MessageText"));
    }

    [Fact]
    public void ShortOfMoneyAsksForTheAdAndPaysOnlyOnYes()
    {
        using var g = new Game();
        g.Run("click BeginButton", "wait 3", "click BuildButton", "wait 1", "click EventButton1#8", "click FacilityDialog/EventButton");
        Assert.Equal(Short, g.Text("MessagePanel/ContentText"));
        g.Run("click NoButton", "click FacilityDialog/SelfButton", "click FacilityPanel/CloseButton", "wait 1",
            "click GoodsButton", "wait 1", "click GoodsItem(Clone)#12", "click UnlockButton");
        Assert.Equal(Short, g.Text("MessagePanel/ContentText"));
        g.Run("click NoButton");
        Assert.Null(g.Text("MessagePanel/ContentText"));
        Assert.Equal(5000, Core.Money);
        g.Run("click GoodsDialog/SelfButton", "click GoodsItem(Clone)#1", "type CountInput 1000", "click PurchaseButton");
        Assert.Equal(Short, g.Text("MessagePanel/ContentText"));
        g.Run("click YesButton", "click YesButton");
        Assert.Null(g.Text("MessagePanel/ContentText"));
        Assert.Equal(105000, Core.Money);
        Assert.Empty(Core.StockItems);
    }

    [Fact]
    public void ArcadeEarnsByTheMinuteAndPaysOnceOrDouble()
    {
        using var g = new Game();
        Arcade(g);
        Assert.Contains("Shop/2008", Shop(g));
        g.Run("wait 61", "tap 2008", "wait 1");
        Assert.Equal("收益:10", g.Text("ProfitLabel"));
        var money = Core.Money;
        g.Run("click ObtainButton");
        Assert.Equal("收益:0", g.Text("ProfitLabel"));
        Assert.Null(g.Text("TipObj"));
        g.Run("click ObtainButton");
        Assert.Equal(money + 10, Core.Money);
        g.Run("wait 61", "click DoubleButton");
        Assert.Equal(money + 30, Core.Money);
        Assert.Equal("收益:0", g.Text("ProfitLabel"));
        Assert.Null(g.Text("TipObj"));
    }

    [Fact]
    public void MinutesAwayAddIncomeUpToTheMax()
    {
        using var g = new Game();
        Arcade(g);
        Away(g, 600);
        Assert.Equal(100, Core.ArcadeSaveData.TotalIncome);
        Away(g, 3600);
        Assert.Equal(300, Core.ArcadeSaveData.TotalIncome);
        g.Run("tap 2008", "wait 1");
        Assert.Equal("收益:300", g.Text("ProfitLabel"));
    }

    [Fact]
    public void NumbersUseChineseUnits()
    {
        var cases = new (long, string)[] { (0, "0"), (9999, "9999"), (10000, "1万"), (15000, "1.5万"), (15999, "1.5万"),
            (100000, "10万"), (99999999, "9999.9万"), (100000000, "1亿"), (123456789, "1.2亿"), (1200000000000, "12000亿") };
        foreach (var (n, text) in cases)
        {
            Assert.Equal(text, Utils.NumberAbbreviation(n));
        }
    }
}
