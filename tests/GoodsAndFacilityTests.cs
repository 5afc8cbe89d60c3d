/*
 * Plays through the goods catalogue, lottery, purchasing and facility build screens with scripted
 * commands, checking labels, messages, money, popularity, stock and saved state. Every session
 * starts through Play, which closes the help panel before the caller's commands, and Goods and
 * Build open their screens first. Ev pairs each row click with a confirm on the dialog's event
 * button, and Looks reads which of the first three facility buttons show a bracketed state.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class GoodsAndFacilityTests
{
    /// <summary>
    /// Toy and Snack end in '#' so that a tile number can be appended; Row names the facility row
    /// button and Ok confirms the open dialog.
    /// </summary>
    const string Toy = "click ToyItemParent/GoodsItem(Clone)#", Snack = "click SnackItemParent/GoodsItem(Clone)#", Row = "FacilityItem(Clone)/EventButton", Ok = "click FacilityDialog/EventButton";
    static GameCore Core => GameCore.Instance;
    static Game Play(params string[] c) { var g = new Game(); g.Begin(); g.Run(c.Prepend("click HelpPanel/CloseButton").ToArray()); return g; }
    static Game Goods(params string[] c) => Play(c.Prepend("click GoodsButton").ToArray());
    static Game Build(params string[] c) => Play(c.Prepend("click BuildButton").ToArray());
    static string Msg(Game g) => g.Text("MessageText");
    static string Ask(Game g) => g.Text("MessagePanel/ContentText");
    static string[] Lines(Game g, string s) => g.Screen().Where(l => l.Contains(s)).ToArray();
    /// <summary>
    /// Reads the first three facility row buttons: true where the screen line ends in a bracketed
    /// state, as the used look's does.
    /// </summary>
    static bool[] Looks(Game g) => Lines(g, "button").Where(l => l.Contains(Row)).Take(3).Select(l => l.EndsWith("]")).ToArray();
    /// <summary>
    /// For rows 2 and 4 of b this yields click b#2, Ok, click b#4, Ok.
    /// </summary>
    static string[] Ev(string b, params int[] rows) => rows.SelectMany(r => new[] { $"click {b}#{r}", Ok }).ToArray();
    /// <summary>
    /// BgRect's x tracks how far the sliding catalogue has moved.
    /// </summary>
    static float X() => GameObject.Find("BgRect").transform.localPosition.x;

    // The catalogue slides in with a tile per item, built once; a tile opens the dialog; close slides out.
    [Fact]
    public void CatalogueSlidesInBuiltOnceAndCloses()
    {
        using var g = Goods("wait 0.2");
        // Part way into the slide, x still lies well right of its resting -245.
        Assert.InRange(X(), 0, 1300);
        g.Run("wait 1", "click GoodsPanel/CloseButton", "wait 0.2");
        Assert.InRange(X(), -1300, -250);
        g.Run("wait 1");
        // GameObject.Find skips inactive objects, so null shows that the panel was switched off
        // after sliding out.
        Assert.Null(GameObject.Find("BgRect"));
        g.Run("click GoodsButton", "wait 1", Toy + 1);
        Assert.Equal(-245, X());
        // Reopening still shows 5, 3 and 5 tiles, so the tiles were not built a second time.
        Assert.Equal("5 3 5", string.Join(" ", "SnackItem IceCream ToyItem".Split().Select(p => Lines(g, p + "Parent/GoodsItem(Clone)/NameLabel").Length)));
        Assert.EndsWith("烤肠", Lines(g, "SnackItemParent/GoodsItem(Clone)/NameLabel")[4]);
        Assert.Equal(("小汽车", "进货价:12", "零售价:25"), (g.Text("GoodsDialog/NameLabel"), g.Text("PurchasePriceLabel"), g.Text("SellPriceLabel")));
    }

    // Unlock shows red conditions, charges, adds popularity, shows the purchase part.
    [Fact]
    public void UnlockChargesAndShowsPurchase()
    {
        using var g = Goods(Snack + 2);
        Assert.Equal("金钱:<color=red>800</color>", g.Text("CMoneyLabel"));
        Assert.Equal("人气:<color=red>0</color>", g.Text("CPopulartiyLabel"));
        g.Run("click UnlockButton");
        Assert.Equal("解锁成功!", Msg(g));
        // 4200 is the 5000 start less the 800 price shown, and the purchase total starts at 0.
        Assert.Equal((4200d, "28", "共计:0"), (Core.Money, g.Text("PopularityText"), g.Text("TotalLabel")));
    }

    // Lottery item refused, then money (popularity short too), then popularity.
    [Fact]
    public void UnlockRefusesSpecialMoneyThenPopularity()
    {
        using var g = Goods(Toy + 5, "click UnlockButton");
        Assert.Equal("特殊商品需要在抽奖界面解锁!", Msg(g));
        g.Run(Toy + 4, "click UnlockButton");
        Assert.StartsWith("金钱不足!", Ask(g));
        g.Run("click NoButton", "wait 1.5", Snack + 4, "click UnlockButton");
        Assert.Equal("人气不足!", Msg(g));
        // Neither refusal charged money or added an unlock, so the 2 unlocked items were there
        // from the start.
        Assert.Equal((5000d, 2), (Core.Money, Core.UnlockToyItems.Count + Core.UnlockSnackItems.Count));
    }

    // 否 draws nothing; draws by chance, read alike where decimals are written with a comma, until 幸运星,
    // which then can be bought and shelved, also after a restart.
    [Fact]
    public void LotteryDrawUnlocksSpecialGoods()
    {
        var culture = CultureInfo.CurrentCulture;
        // The culture is changed for the current thread, so the finally block restores it even
        // when an assertion fails.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            using var g = Play("click LotteryButton", "click DrawButton", "click NoButton");
            Assert.True(string.IsNullOrEmpty(g.Text("PrizeLabel")));
            var prizes = new System.Collections.Generic.List<string>();
            // Draws stop once item 1012 is unlocked, with at most 100 tries, so the last prize is
            // the draw that unlocked it.
            for (int i = 0; i < 100 && !Core.UnlockToyItems.Contains(1012); i++)
            {
                g.Run("click DrawButton", "click YesButton");
                prizes.Add(g.Text("PrizeLabel"));
            }
            // The first draw is expected to be 谢谢参与, and the draw that ended the loop is expected
            // to be 幸运星.
            Assert.Equal(("谢谢参与", "幸运星"), (prizes[0], prizes.Last()));
            g.Run("quit");
            g.Start();
            g.Begin();
            // After the restart two of toy tile 5 are bought, the catalogue is closed and shop
            // object 2001 is tapped so the stock item can be shelved.
            g.Run("click GoodsButton", "wait 1", Toy + 5, "type CountInput 2", "click PurchaseButton", "click GoodsPanel/CloseButton", "wait 1", "tap 2001", "click ToyPanel/StockParent/ShelfItem(Clone)");
            Assert.Equal("幸运星x2", g.Text("ToyPanel/GridParent/ShelfItem(Clone)/Label"));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    // +, − and a typed count keep the total; purchase charges it, adds to the stock.
    [Fact]
    public void PurchaseKeepsTotalAndAddsStock()
    {
        using var g = Goods(Toy + 1, "click AddButton", "click AddButton", "click AddButton", "click MinusButton");
        // Three adds and one minus leave 2 at 12 each, which is 24; typing 7 gives 7 × 12 = 84.
        Assert.Equal("共计:24", g.Text("TotalLabel"));
        g.Run("type CountInput 7");
        Assert.Equal("共计:84", g.Text("TotalLabel"));
        g.Run("click PurchaseButton");
        Assert.Equal("进货成功!", Msg(g));
        // 5000 − 84 = 4916.
        Assert.Equal((4916d, 1008, 7), (Core.Money, Core.StockItems[0].ItemID, Core.StockItems[0].Count));
        g.Run("type CountInput 2", "click PurchaseButton");
        // A second purchase of the same item adds to its single stock entry: 7 + 2 = 9.
        Assert.Equal(9, Core.StockItems.Single().Count);
    }

    // Zero, non-number or negative counts go back to 0; purchase refused with the error sound.
    [Fact]
    public void PurchaseRefusesBadCounts()
    {
        using var g = Goods(Toy + 1, "type CountInput 5", "type CountInput -3");
        // The typed -3 is replaced by 0 in both the input and the total.
        Assert.Contains(g.Screen(), l => l.EndsWith("CountInput: 0"));
        Assert.Equal("共计:0", g.Text("TotalLabel"));
        g.Run("type CountInput abc", "click PurchaseButton");
        Assert.Equal("数量不能为0!", Msg(g));
        Assert.Contains(g.Screen(), l => l.Contains("01_error"));
        // The refused purchase leaves the money at 5000 and the stock empty.
        Assert.Equal((5000d, 0), (Core.Money, Core.StockItems.Count));
    }

    // Sausage needs the sausage machine; with it the sausage stock grows.
    [Fact]
    public void SausageNeedsTheMachine()
    {
        using var g = Goods(Snack + 5, "type CountInput 3", "click PurchaseButton");
        Assert.Equal("购买烤肠需要解锁烤肠机!", Msg(g));
        // After row 9 unlocks the machine, buying 3 again fills SausageStock instead of
        // StockItems: 988 is the 1000 left after the unlock less 12.
        g.Run("click BuildButton", "wait 1", $"click {Row}1#9", Ok, "click PurchaseButton");
        Assert.Equal((3, 988d, 0), (Core.SausageStock.Count, Core.Money, Core.StockItems.Count));
    }

    // Build lists facilities; a page opens the dialog; unlock shows it in the shop, recalculates.
    [Fact]
    public void FacilityUnlockShowsItInTheShop()
    {
        using var g = Build($"click {Row}1#9");
        Assert.Equal("玩具货架 二号玩具架 零食货架 二号零食架 冰柜 收银台 店面装修 街机 烤肠机", string.Join(" ", Lines(g, "TitleLabel").Select(l => l.Split(": ")[1])));
        Assert.Equal(("初级烤肠机", "可以烤制烤肠出售"), (g.Text("FacilityDialog/NameLabel"), g.Text("DesLabel")));
        // The unmet condition is red, and the label holds a literal backslash-n rather than a line
        // break.
        Assert.StartsWith("+5人气\\n<color=red>要求人气达到20</color>", g.Text("AttrAndCondLabel"));
        Assert.Empty(Lines(g, "tappable Shop/2009"));
        g.Run(Ok);
        Assert.Equal("解锁成功", Msg(g));
        // 5000 less 4000 leaves 1000, and popularity 31 includes the machine's +5.
        Assert.Equal((1000d, "31"), (Core.Money, g.Text("PopularityText")));
        Assert.Single(Lines(g, "tappable Shop/2009"));
    }

    // Unlock and upgrade check money, then popularity; refused ones charge nothing.
    [Fact]
    public void FacilityChecksMoneyThenPopularity()
    {
        using var g = Build($"click {Row}1#2", Ok);
        Assert.Equal("人气不足", Msg(g));
        g.Run($"click {Row}1#8", Ok);
        Assert.StartsWith("金钱不足!", Ask(g));
        g.Run("click NoButton", "click Facility2#1", Ok, "click Facility3#1");
        Assert.Equal("升级(6000)", g.Text("FacilityDialog/EventButton/Label"));
        g.Run(Ok);
        Assert.StartsWith("金钱不足!", Ask(g));
        g.Run("click NoButton", "click AddMoneyBTN", Ok);
        Assert.Equal("人气不足", Msg(g));
        // Money of 103000 and level 2 show that the refused upgrade charged nothing.
        Assert.Equal((103000d, 2), (Core.Money, Core.FacilityLevelInfos[0].Level));
    }

    // Using a look swaps the shop sprite, recalculates and is kept after a restart.
    [Fact]
    public void LookSwapsSpriteAndIsSaved()
    {
        using var g = Build("click Facility2#1", Ok, $"click {Row}2#1");
        // Using the second look sets sprite 2001_1 and marks only its own button.
        Assert.Contains("sprite Shop/2001: 2001_1", g.Screen());
        Assert.Equal(new[] { false, true, false }, Looks(g));
        Assert.Equal(31, Core.Popularity);
        g.Run("quit");
        g.Start();
        g.Begin();
        Assert.Contains("sprite Shop/2001: 2001_1", g.Screen());
        g.Run("click BuildButton", $"click {Row}1#1");
        // Choosing the first look switches the sprite back to 2001_0.
        Assert.Contains("sprite Shop/2001: 2001_0", g.Screen());
    }

    // Level-3 pairs/singles, all unlocked, all maxed count; at level 3 other looks stay enabled.
    [Fact]
    public void UpgradesCountFacilityAchievements()
    {
        // Five AddMoneyBTN clicks fund the unlocks and builds that follow.
        var c = Enumerable.Repeat("click AddMoneyBTN", 5).Append("click GoodsButton").ToList();
        foreach (var t in "SnackItem#2 SnackItem#3 SnackItem#4 IceCream#2 ToyItem#2 IceCream#3 ToyItem#3 ToyItem#4".Split())
            c.AddRange(new[] { "click " + t.Replace("#", "Parent/GoodsItem(Clone)#"), "click UnlockButton" });
        c.AddRange(new[] { "click GoodsPanel/CloseButton", "wait 1", "click BuildButton" });
        using var g = Play(c.Concat(Ev(Row + 1, 2, 4, 5, 8)).ToArray());
        // Unlocking rows 2, 4, 5 and 8 of the first page completes no achievement yet.
        Assert.Empty(Core.AchievementSaveDatas);
        g.Run(Ev(Row + 1, 9));
        Assert.Equal(5011, Core.AchievementSaveDatas.Single().ID);
        int[] r = { 1, 2, 3, 4, 5, 6, 7 };
        g.Run(Ev("Facility2", r).Concat(Ev(Row + 1, 8, 9)).Concat(Ev("Facility3", 1)).Concat(r.Select(i => $"click {Row}2#{i}")).ToArray());
        Assert.Single(Core.AchievementSaveDatas);
        g.Run(Ev("Facility3", r[1..]).Concat(r.Select(i => $"click {Row}3#{i}")).Concat(Ev(Row + 1, 8, 9)).ToArray());
        // Sorted ID times progress must equal 5006 to 5012, which holds when records 5006–5012
        // each have progress 1.
        Assert.Equal(Enumerable.Range(5006, 7), Core.AchievementSaveDatas.Select(a => a.ID * a.Progress).Order());
        Assert.Equal((40, 1200, 217), (Core.MinutesIncome, Core.MaxIncome, Core.Popularity));
        g.Run($"click {Row}2#1", $"click {Row}1#1");
        Assert.Equal(new[] { true, false, false }, Looks(g));
    }
}
