/*
 * Drives the running game through scripted commands to check achievement tiers, daily tasks, coin
 * collection, buffs and audio. The helpers open the task panel with a goods item selected, buy a
 * typed count, and read the first achievement row as a pipe-joined string. Save edits the
 * SAVE_DATA JSON, which is stored as a string inside the prefs file; the game reads the edit on
 * its next Start. Several tests quit and Start the same Game so they can check what survives a
 * restart.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class AchievementTaskBuffTests
{
    /// <summary>
    /// Passing an existing game reopens the panel after a restart, so state from the previous
    /// session is checked instead of a fresh one.
    /// </summary>
    static Game Open(Game g = null)
    {
        g ??= new Game();
        g.Begin();
        g.Run("click GoodsButton", "click ToyItemParent/GoodsItem(Clone)", "click TaskButton", "wait 1");
        return g;
    }

    static void Buy(Game g, int n) => g.Run("type CountInput " + n, "click PurchaseButton", "wait 0.1");

    static double Money => GameCore.Instance.Money;

    /// <summary>
    /// Takes the first five BlockRect lines that carry text, giving the first row's name,
    /// description, reward, progress fraction and status.
    /// </summary>
    static string Row(Game g) => string.Join("|", g.Screen().Where(l => l.Contains("/BlockRect/") && l.Contains(": ")).Take(5).Select(l => l.Split(": ")[1]));

    static JsonNode Save(Game g, Action<JsonNode> edit = null)
    {
        var p = JsonNode.Parse(File.ReadAllText(g.PrefsPath));
        // SAVE_DATA is itself a JSON string, so it is parsed separately, edited by the callback
        // and written back re-serialised.
        var s = JsonNode.Parse((string)p["strings"]["SAVE_DATA"]);
        edit?.Invoke(s);
        p["strings"]["SAVE_DATA"] = s.ToJsonString();
        File.WriteAllText(g.PrefsPath, p.ToJsonString());
        return s;
    }

    /// <summary>
    /// Uses local time in the same format that the save keeps in TaskDate.
    /// </summary>
    static string Today => DateTime.Now.ToString("yyyy-MM-dd");

    [Fact]
    public void BuyingTenCompletesThenClaimPaysOnceFliesCoinAndShowsNextTierAfterRestart()
    {
        using var g = Open();
        // Every row starts with its claim button disabled.
        Assert.Equal(DataManager.Instance.Achievements.Count, g.Screen().Count(l => l.EndsWith("/FininshButton [disabled]")));
        Assert.Equal("进货新手|累计进货10件商品|奖励:500金币|0.00|未完成", Row(g));
        Buy(g, 10);
        Assert.Equal("进货新手|累计进货10件商品|奖励:500金币|1.00|完成", Row(g));
        var m = Money;
        var o = g.Run("click FininshButton", "screen");
        Assert.Equal(m + 500, Money);
        Assert.Contains("image Canvas/GamingPanel/FloatObjParent/FloatMoney(Clone)", o);
        Assert.Contains("sound One shot audio: 08_coin volume 1", o);
        Buy(g, 10);
        Assert.Contains("disabled: FininshButton", g.Run("click FininshButton"));
        g.Run("wait 1.2", "quit");
        // 0.40 is 20 purchases over the 50 that this tier needs, so the ten bought before the
        // claim still count toward it.
        const string next = "进货能手|累计进货50件商品|奖励:2000金币|0.40|未完成";
        Assert.Equal(next, Row(g));
        g.Start();
        Open(g);
        Assert.Equal(next, Row(g));
    }

    [Fact]
    public void SurplusCarriesThroughTiersAndTheLastTierStopsCounting()
    {
        using var g = Open();
        Buy(g, 200);
        // Each claim pays the current tier and shows the next one; the third claim keeps the last
        // tier's name.
        foreach (var (reward, name) in new[] { (500, "进货能手"), (2000, "进货大亨"), (8000, "进货大亨") })
        {
            Assert.EndsWith("|1.00|完成", Row(g));
            var m = Money;
            g.Run("click FininshButton", "wait 1.2");
            Assert.Equal(m + reward, Money);
            Assert.StartsWith(name, Row(g));
            Buy(g, 1);
        }
        Assert.EndsWith("|1.00|已达成", Row(g));
        var save = GameCore.Instance.AchievementSaveDatas.Single();
        // Progress stays at 200 although three more items were bought, so the last tier stops
        // counting; the whole chain keeps a single save record.
        Assert.Equal((5001, 4, 200), (save.ID, save.Level, save.Progress));
        g.Run("quit");
        g.Start();
        Open(g);
        Assert.Equal("进货大亨|累计进货200件商品|奖励:已完成|1.00|已达成", Row(g));
    }

    [Fact]
    public void FiveDailyTasksStayAllDayAndAreChosenAgainOnANewDay()
    {
        using var g = Open();
        Buy(g, 20);
        g.Run("quit");
        var day1 = Save(g)["DailyTasks"].AsArray().Select(t => (int)t["ID"]).ToArray();
        Assert.Equal(5, day1.Distinct().Count());
        // Money is a fixed 4760 plus the rewards of every chosen purchase-count task that needs at
        // most 20.
        Assert.Equal(4760 + day1.Select(DataManager.Instance.GetTaskData).Where(d => d.Type == TaskType.PurchaseCount && d.TaskCount <= 20).Sum(d => d.RewardCount), Money);
        Assert.Equal(Today, (string)Save(g)["TaskDate"]);
        g.Start();
        Open(g);
        var m = Money;
        Buy(g, 20);
        // Money drops by exactly 240, so this second purchase adds no task reward.
        Assert.Equal(m - 240, Money);
        g.Run("quit");
        // Backdating TaskDate makes the next start count as a new day; the tasks read here still
        // hold day one's IDs and progress.
        var tasks = Save(g, s => s["TaskDate"] = "2000-01-01")["DailyTasks"].AsArray();
        Assert.Equal(day1, tasks.Select(t => (int)t["ID"]));
        foreach (var t in tasks)
        {
            var d = DataManager.Instance.GetTaskData((int)t["ID"]);
            // Purchase-count tasks that need 20 stop at 20 while the others reach 40, and tasks of
            // other types stay at 0.
            Assert.Equal(d.Type != TaskType.PurchaseCount ? 0 : d.TaskCount == 20 ? 20 : 40, (int)t["Progress"]);
            Assert.Equal(d.TaskCount <= (int)t["Progress"], (bool)t["Paid"]);
        }
        g.Start();
        Open(g);
        Buy(g, 5);
        g.Run("quit");
        var s2 = Save(g);
        Assert.Equal(Today, (string)s2["TaskDate"]);
        // On the new day the date is today again and every purchase-count task counts only the 5
        // just bought.
        Assert.All(s2["DailyTasks"].AsArray(), t => Assert.Equal(DataManager.Instance.GetTaskData((int)t["ID"]).Type == TaskType.PurchaseCount ? 5 : 0, (int)t["Progress"]));
    }

    [Fact]
    public void CollectingSoundsACoinAndATaskReachingItsCountPaysOnceWithATip()
    {
        using var g = new Game();
        g.Begin();
        g.Run("quit");
        Save(g, s =>
        {
            s["TaskDate"] = Today;
            // One task is seeded at progress 990, so the first collection of 20 completes it: 5000
            // + 20 + 500 = 5520, and the later 30 pays no second reward.
            s["DailyTasks"] = JsonNode.Parse("[{\"ID\":3005,\"Progress\":990}]");
            s["ShelfMoneyList"][0]["Money"] = 20;
            s["ShelfMoneyList"][2]["Money"] = 30;
        });
        g.Start();
        g.Begin();
        var o = g.Run("enter FloatObject(Clone)", "screen");
        Assert.Contains("sound One shot audio: 08_coin volume 1", o);
        Assert.Contains("MessageText: 完成每日任务:日进斗金!获得500金钱!", o);
        Assert.Equal(5520, Money);
        o = g.Run("wait 2", "enter FloatObject(Clone)", "screen");
        Assert.Contains("sound One shot audio: 08_coin volume 1", o);
        Assert.DoesNotContain("MessageText", o);
        Assert.Equal(5550, Money);
    }

    [Fact]
    public void ABuffRaisesPopularityRefreshesWithoutASecondRowAndExpires()
    {
        using var g = new Game();
        g.Begin();
        g.Run("click PublicityButton");
        // The publicity list shows one button per buff, labelled as name:description.
        Assert.Equal(DataManager.Instance.BuffDatas.Select(b => b.Name + ":" + b.Des), g.Screen().Where(l => l.Contains("BuffButton(Clone)/Label")).Select(l => l.Split(": ")[1]));
        g.Run("click BuffButton(Clone)", "wait 20");
        Assert.Equal("发传单 人气+50", g.Text("BuffItem(Clone)/NameText"));
        Assert.Equal("剩余:40秒", g.Text("BuffItem(Clone)/TimeText"));
        Assert.Equal("76", g.Text("PopularityText"));
        g.Run("click BuffButton(Clone)", "click BuffButton(Clone)#2");
        // Clicking the first buff again resets its timer to 60 instead of adding a row, while the
        // second buff adds a 180-second row.
        Assert.Equal(new[] { "剩余:60秒", "剩余:180秒" }, g.Screen().Where(l => l.Contains("TimeText")).Select(l => l.Split(": ")[1]));
        Assert.Equal("176", g.Text("PopularityText"));
        g.Run("wait 60.1");
        Assert.Single(g.Screen(), l => l.Contains("TimeText"));
        // 176 − 126 is the first buff's 50, removed when its 60 seconds run out; the 180-second
        // row remains.
        Assert.Equal("126", g.Text("PopularityText"));
    }

    [Fact]
    public void MusicPlaysUnlessTurnedOffAndARefusedPurchaseSoundsAnError()
    {
        using var g = new Game();
        g.Begin();
        var o = g.Run("click GoodsButton", "click ToyItemParent/GoodsItem(Clone)", "click PurchaseButton", "screen");
        Assert.Contains("sound Main Camera: 00_shop volume 1", o);
        // Music plays from the camera, and a purchase with no count typed is refused with the
        // error sound.
        Assert.Contains("sound Main Camera/AudioManager: 01_error volume 1", o);
        g.Run("click SettingsButton", "click MusicButton", "quit");
        g.Start();
        g.Begin();
        // Turning the music off survives a restart as volume 0.
        Assert.Contains("sound Main Camera: 00_shop volume 0", g.Screen());
    }
}
