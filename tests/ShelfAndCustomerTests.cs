/*
 * Drives scripted game sessions through text commands to check shelf stocking, customer purchases,
 * payouts, customer spawning and customer routes. Small helpers wrap repeated command sequences:
 * Buy orders goods, Build buys facilities, and Stocked starts a game with toys already on shelf
 * 2001. Texts, Progress and Task read back screen labels, live achievement progress and saved
 * daily-task progress. Until and Stands advance time in short waits while polling, so assertions
 * run only after the game has simulated long enough. Each test creates its own Game and disposes
 * it through using.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShelfAndCustomerTests
{
    /// <summary>
    /// Opens the goods panel, picks the nth listed item under the given parent, orders count units,
    /// then closes the dialogs; the trailing 0.6 second wait runs before the next command is
    /// issued.
    /// </summary>
    static void Buy(Game g, string parent, int n, int count) => g.Run("click GoodsButton", "wait 1", $"click {parent}/GoodsItem(Clone)#{n}",
        $"type CountInput {count}", "click PurchaseButton", "click GoodsDialog/SelfButton", "click GoodsPanel/CloseButton", "wait 0.6");

    static void Build(Game g, params string[] buttons)
    {
        // AddMoneyBTN is clicked once before building, then each named facility button is
        // confirmed through FacilityDialog in the order given.
        g.Run("click AddMoneyBTN", "click BuildButton", "wait 1");
        foreach (var b in buttons) g.Run("click FacilityItem(Clone)/" + b, "click FacilityDialog/EventButton");
        g.Run("click FacilityPanel/CloseButton");
    }

    /// <summary>
    /// Keeps text lines whose element path, the part before the first colon, contains path, and
    /// returns what follows the first ": ". Results keep screen order, so index 0 is the first slot
    /// listed.
    /// </summary>
    static string[] Texts(Game g, string path) => g.Screen().Where(l => l.StartsWith("text ") && l.Split(':')[0].Contains(path))
        .Select(l => l.Substring(l.IndexOf(": ") + 2)).ToArray();

    /// <summary>
    /// Buys toy item 1 and moves the whole stock onto shelf 2001 so customers can buy at once; the
    /// caller owns and disposes the returned Game.
    /// </summary>
    static Game Stocked(int toys)
    {
        var g = new Game();
        g.Begin();
        Buy(g, "ToyItemParent", 1, toys);
        g.Run("tap 2001", "click ToyPanel/StockParent/ShelfItem(Clone)", "click ToyPanel/CloseButton");
        return g;
    }

    /// <summary>
    /// An achievement with no record reads as 0 instead of failing.
    /// </summary>
    static int Progress(int achievement) => GameCore.Instance.AchievementSaveDatas.Find(a => a.ID == achievement)?.Progress ?? 0;

    /// <summary>
    /// Reads the persisted save rather than live state, which is why callers wait 0.1 s first;
    /// Single throws unless exactly one daily task has the id.
    /// </summary>
    static int Task(int id) => JsonUtility.FromJson<GameSaveData>(PlayerPrefs.GetString("SAVE_DATA", "")).DailyTasks.Single(t => t.ID == id).Progress;

    static string Until(Game g, Func<bool> done, double seconds)
    {
        // Steps about a thirtieth of a second at a time, so 30 seconds allows up to 900 steps; if
        // done never turns true the assert fails the test.
        for (int i = 0; i < seconds * 30 && !done(); i++) g.Run("wait 0.0333");
        Assert.True(done());
        return g.Run("screen");
    }

    static HashSet<string> Stands(Game g, double seconds)
    {
        var seen = new HashSet<string>();
        var last = new string[0];
        for (int i = 0; i < seconds * 4; i++)
        {
            var now = g.Run("wait 0.25", "screen").Split('\n').Where(l => l.StartsWith("tappable NPC")).ToArray();
            // A line counts only if the identical line, same name and position, was also in the
            // previous sample, so only spots where an NPC stood still across a 0.25 s step are
            // collected, as the coordinates after "@ ".
            seen.UnionWith(now.Intersect(last).Select(l => l.Split("@ ")[1]));
            last = now;
        }
        return seen;
    }

    [Fact]
    public void ShelfTapsOpenSlotsAndMoveStockBothWays()
    {
        using var g = new Game();
        g.Begin();
        Buy(g, "ToyItemParent", 1, 10);
        Buy(g, "SnackItemParent", 1, 5);
        g.Run("tap 2001");
        Assert.Equal(new[] { "空", "空", "空", "空" }, Texts(g, "ToyPanel/GridParent/"));
        Assert.Equal(new[] { "小汽车x10" }, Texts(g, "ToyPanel/StockParent/"));
        // The snack purchase does not show in the toy panel but is held in StockItems as item 1001
        // with count 5.
        Assert.Equal(5, GameCore.Instance.StockItems.Single(i => i.ItemID == 1001).Count);
        // Clicking a stock entry moves all 10 units into the first empty slot; clicking that slot
        // moves them back to stock.
        g.Run("click ToyPanel/StockParent/ShelfItem(Clone)");
        Assert.Equal(new[] { "小汽车x10", "空", "空", "空" }, Texts(g, "ToyPanel/GridParent/"));
        Assert.Empty(Texts(g, "ToyPanel/StockParent/"));
        g.Run("click ToyPanel/GridParent/ShelfItem(Clone)");
        Assert.Equal("空", Texts(g, "ToyPanel/GridParent/")[0]);
        Assert.Equal(new[] { "小汽车x10" }, Texts(g, "ToyPanel/StockParent/"));
        g.Run("click ToyPanel/CloseButton");
        // These facilities widen capacity: the toy shelf grows to six slots, the refrigerator
        // shows four, and the sausage panel shows the seven bought.
        Build(g, "EventButton2", "EventButton1#5", "EventButton1#9");
        Buy(g, "SnackItemParent", 5, 7);
        g.Run("tap 2001");
        Assert.Equal(6, Texts(g, "ToyPanel/GridParent/").Length);
        g.Run("click ToyPanel/CloseButton", "tap 2005");
        Assert.Equal(4, Texts(g, "RefrigeratorPanel/GridParent/").Length);
        g.Run("click RefrigeratorPanel/CloseButton", "tap 2009");
        Assert.Equal("库存:7", g.Text("SausagePanel/StockText"));
    }

    [Fact]
    public void CustomerBuysOneFromTheShelfThenWalksOutAndIsGone()
    {
        using var g = Stocked(10);
        var screen = Until(g, () => GameCore.Instance.ToyGrids[0].Count == 9, 30);
        Assert.Contains("image Canvas/GamingPanel/FloatObjParent/FloatIcon(Clone): 1008", screen);
        Assert.Contains("image Canvas/GamingPanel/FloatObjParent/FloatObject(Clone)\n", screen);
        // One sale puts 25 into shelf 2001's money and counts once toward achievements 5002 and
        // 5003.
        Assert.Equal(25, GameCore.Instance.ShelfMoneyList.Single(m => m.ID == 2001).Money);
        Assert.Equal((1, 1), (Progress(5002), Progress(5003)));
        g.Run("wait 0.1");
        Assert.Equal((1, 1), (Task(3003), Task(3006)));
        // The buyer is the NPC whose line ends at the toy stand's coordinates; the second
        // space-separated token is its object name.
        var name = screen.Split('\n').Single(l => l.EndsWith("@ 214 1229")).Split(' ')[1];
        var buyer = GameObject.Find(name);
        var path = new List<Vector3>();
        // Records one position per step for up to 600 steps; a destroyed GameObject converts to
        // false, which ends the loop.
        for (int i = 0; i < 600 && buyer; i++, g.Run("wait 0.0333")) path.Add(buyer.transform.position);
        Assert.False(buyer);
        Assert.Contains(path, p => p.y == 1.4f && Math.Abs(p.x) == 0.85f);
        Assert.Equal(-3f, path.Last().y, 0.05f);
    }

    [Fact]
    public void OnlyRichCustomers4007And4011PayOnTapUpTo20Times()
    {
        // Each seed decides which NPC is present after 7 s. NPC4011 pays 200 per tap; 23 taps
        // would give 4600, but only 20 payments, 4000, are expected. NPC4006 pays nothing.
        foreach (var (seed, npc, pay) in new[] { (31, "NPC4011(Clone)", 4000), (8, "NPC4006(Clone)", 0) })
        {
            using var g = new Game();
            g.Begin();
            UnityEngine.Random.InitState(seed);
            g.Run("wait 7");
            var money = GameCore.Instance.Money;
            var screen = g.Run("tap " + npc, "screen");
            Assert.Equal(pay > 0, screen.Contains("FloatText(Clone): +200") && screen.Contains("FloatMoney(Clone)") && screen.Contains("sound One shot audio: 08_coin"));
            for (int i = 0; i < 22; i++) g.Run("tap " + npc);
            Assert.Equal(pay, GameCore.Instance.Money - money);
        }
    }

    [Fact]
    public void BubbleComesBackAfterRestartAndPaysItsWholeAmountOnEnter()
    {
        using var g = Stocked(10);
        // Two toy sales leave 2 × 25 = 50 in the pending bubble, which must survive quit and
        // restart.
        Until(g, () => GameCore.Instance.ToyGrids[0].Count == 8, 30);
        g.Run("quit");
        g.Start();
        g.Begin();
        Assert.Single(g.Screen(), l => l == "image Canvas/GamingPanel/FloatObjParent/FloatObject(Clone)");
        var money = GameCore.Instance.Money;
        var screen = g.Run("enter FloatObject(Clone)", "screen");
        Assert.Equal(50, GameCore.Instance.Money - money);
        Assert.Contains("FloatText(Clone): +50", screen);
        Assert.Contains("FloatMoney(Clone)", screen);
        Assert.Contains("sound One shot audio: 08_coin", screen);
        Assert.DoesNotContain("FloatObject(Clone)", screen);
        g.Run("wait 0.1");
        Assert.Equal(50, Task(3005));
        g.Run("quit");
        g.Start();
        g.Begin();
        // Once entered, the bubble is not recreated by a later restart.
        Assert.DoesNotContain(g.Screen(), l => l.Contains("FloatObject(Clone)"));
    }

    [Fact]
    public void SpawnsAfter7Point5SecondsThenByPopularityWithAOneSecondFloor()
    {
        using var g = new Game();
        g.Run("click BeginButton");
        var times = new List<float>();
        int npcs = 0;
        float begun = 0;
        for (int i = 0; i < 30 * 20 && times.Count < 4; i++)
        {
            // Only BeginButton was clicked, so the first gap is measured from the last moment
            // Gaming was still false.
            if (!GameCore.Instance.Gaming) begun = Time.time;
            int n = g.Screen().Count(l => l.StartsWith("tappable NPC"));
            if (n > npcs) times.Add(Time.time);
            // The publicity buff is bought at the first spawn and 1000 popularity is added at the
            // second.
            if (times.Count == 1 && n > npcs) g.Run("click PublicityButton", "click BuffButton(Clone)#3");
            if (times.Count == 2 && n > npcs) GameCore.Instance.TmpPopularity += 1000;
            npcs = n;
        }
        var gaps = times.Zip(times.Prepend(begun), (t, p) => t - p).ToArray();
        // Gaps are 7.5 s first, then 3.25 - 0.0057 × popularity: 26 gives 3.10, 226 (26 plus the
        // buff) gives 1.96, and 1226 goes negative so the 1 s floor applies. The changes made at
        // spawns one and two first show in gaps three and four.
        Assert.Equal(new[] { 7.5f, 3.25f - 0.0057f * 26, 3.25f - 0.0057f * 226, 1f }, gaps, new Near());
    }

    class Near : IEqualityComparer<float>
    {
        /// <summary>
        /// The constant hash code makes every comparison fall through to this 0.11 s tolerance
        /// check.
        /// </summary>
        public bool Equals(float a, float b) => Math.Abs(a - b) < 0.11f;
        public int GetHashCode(float f) => 0;
    }

    [Fact]
    public void BuyersGoOnlyToOwnedShelvesAndHalfToTheSecondOnes()
    {
        using var g = Stocked(1);
        // Popularity 1000 keeps spawning at the 1 s floor so many customers are seen.
        GameCore.Instance.TmpPopularity = 1000;
        var probe = new GameObject("Probe").AddComponent<NPC>();
        // Counts, over 400 sampled paths, how often a customer for the item type ends at the given
        // stand.
        int second(ItemType t, string stand) => Enumerable.Range(0, 400).Count(_ => NPCPath.Instance.GetPath(t, probe).Last().name == stand);
        Assert.Equal((0, 0), (second(ItemType.Toy, "Stand2002"), second(ItemType.Snack, "Stand2004")));
        // Of six stand positions, customers wait only at the two left ones; ordinal sorting puts
        // "214 1229" before "214 806" because '1' precedes '8'.
        Assert.Equal(new[] { "214 1229", "214 806" }, Stands(g, 40).Intersect(new[] { "214 1229", "540 1229", "866 1229", "214 806", "540 806", "866 806" }).Order(StringComparer.Ordinal));
        Build(g, "EventButton1#5", "EventButton1#9", "EventButton1#2", "EventButton1#4");
        // Once built, each second stand receives roughly half of 400 paths.
        Assert.InRange(second(ItemType.Toy, "Stand2002"), 150, 250);
        Assert.InRange(second(ItemType.Snack, "Stand2004"), 150, 250);
        Buy(g, "SnackItemParent", 5, 20);
        Buy(g, "IceCreamParent", 1, 20);
        g.Run("tap 2005", "click RefrigeratorPanel/StockParent/ShelfItem(Clone)", "click RefrigeratorPanel/CloseButton");
        var stands = Stands(g, 60);
        Assert.Contains("866 1229", stands);
        Assert.Contains("866 806", stands);
        // Each sausage sold removes one from SausageStock and adds 10 to shelf 2009, so 3 sold
        // gives 30 and task 3007 at 3.
        int sausages = 20 - GameCore.Instance.SausageStock.Count;
        Assert.InRange(sausages, 1, 20);
        Assert.Equal(sausages * 10, GameCore.Instance.ShelfMoneyList.Single(m => m.ID == 2009).Money);
        Assert.Equal(sausages, Task(3007));
        // Achievement 5005 equals the ice creams taken from refrigerator slot 0.
        Assert.Equal(20 - GameCore.Instance.IcecreamGrids[0].Count, Progress(5005));
        Assert.InRange(Progress(5005), 1, 20);
    }

    [Fact]
    public void NothingIsSoldFromAnEmptySlotOrAnEmptySausageStock()
    {
        using var g = Stocked(1);
        Build(g, "EventButton1#9");
        GameCore.Instance.TmpPopularity = 1000;
        Assert.Contains("866 806", Stands(g, 40));
        // The single toy sold, leaving slot 0 reset to item 0 with count 0.
        Assert.Equal((0, 0), (GameCore.Instance.ToyGrids[0].ItemID, GameCore.Instance.ToyGrids[0].Count));
        // Although a customer waited at 866 806, shelf 2009 earned nothing and the toy shelf kept
        // only its single 25.
        Assert.Equal(new[] { 25, 0 }, GameCore.Instance.ShelfMoneyList.Where(m => m.ID == 2001 || m.ID == 2009).Select(m => m.Money));
        Assert.Equal((1, 1), (Progress(5002), Progress(5003)));
    }
}
