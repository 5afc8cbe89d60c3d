using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests
{
    /// <summary>
    /// The part of a screen line before ':' is the object path, so this matches by path suffix.
    /// </summary>
    static bool On(Game g, string p) => g.Screen().Any(l => l.Split(':')[0].EndsWith(p));
    static Vector2 Rect(string n) => GameObject.Find(n).GetComponent<RectTransform>().anchoredPosition;
    static float Top() => GameObject.Find("GamingPanel").GetComponent<RectTransform>().offsetMax.y;
    /// <summary>
    /// The last token of the camera's sound line is its volume.
    /// </summary>
    static string Music(Game g) => g.Screen().Single(l => l.StartsWith("sound Main Camera")).Split(' ').Last();

    /// <summary>Help opens by itself on the first run, walks its nine pages both ways, reopens on page one and slides away.</summary>
    [Fact]
    public void HelpWalksNinePagesAndSlidesAway()
    {
        using var g = new Game();
        g.Begin();
        // The first run opens help without any click.
        var first = g.Text("HelpPanel/AnimRect/ContentText");
        Assert.StartsWith("点击货物", first);
        // Page one has no previous button.
        Assert.False(On(g, "PrevioursButton"));
        g.Run("click HelpPanel/CloseButton", "wait 0.6", "click HelpButton", "wait 0.6");
        var pages = new List<string> { g.Text("HelpPanel/AnimRect/ContentText") };
        for (int i = 0; i < 8; i++) { g.Run("click NextButton"); pages.Add(g.Text("HelpPanel/AnimRect/ContentText")); }
        Assert.Equal(9, pages.Distinct().Count());
        Assert.Equal(first, pages[0]);
        Assert.False(On(g, "NextButton"));
        Assert.True(On(g, "PrevioursButton"));
        // Walks back from page 8 to page 1, checking each text against the forward walk.
        for (int i = 7; i >= 0; i--) { g.Run("click PrevioursButton"); Assert.Equal(pages[i], g.Text("HelpPanel/AnimRect/ContentText")); }
        Assert.False(On(g, "PrevioursButton"));
        Assert.True(On(g, "NextButton"));
        // The close starts a 0.6 s slide: at 0.3 s the panel is still shown, and at 0.6 s it is
        // gone.
        g.Run("click NextButton", "click HelpPanel/CloseButton", "wait 0.3");
        Assert.True(On(g, "HelpPanel/CloseButton"));
        g.Run("wait 0.3");
        Assert.Null(g.Text("HelpPanel/AnimRect/ContentText"));
        g.Run("click HelpButton");
        // Reopening always starts at page one, even though page two was last shown.
        Assert.Equal(first, g.Text("HelpPanel/AnimRect/ContentText"));
        Assert.False(On(g, "PrevioursButton"));
        g.Run("click NextButton");
        Assert.Equal(pages[1], g.Text("HelpPanel/AnimRect/ContentText"));
    }

    /// <summary>Music off/on and the notch value act at once and stay after a restart; text that is no number changes nothing.</summary>
    [Fact]
    public void SettingsMusicAndNotchStayAfterRestart()
    {
        using var g = new Game();
        g.Begin();
        g.Run("click HelpPanel/CloseButton", "wait 0.6", "click SettingsButton");
        Assert.Equal("音乐:开", g.Text("MusicButton/Label"));
        Assert.Equal("1", Music(g));
        Assert.Equal(0, Top());
        // Music off sets the volume to 0. A notch of 0.5 moves the panel's top edge to -75.
        g.Run("click MusicButton", "type NotchInput 0.5");
        Assert.Equal("0", Music(g));
        Assert.Equal("音乐:关", g.Text("MusicButton/Label"));
        Assert.Equal(-75, Top());
        // Non-numeric notch text leaves the stored 0.5 and the layout unchanged.
        g.Run("type NotchInput abc");
        Assert.Contains("input Canvas/GamingPanel/SettingsPanel/NotchInput: 0.5", g.Screen());
        Assert.Equal(-75, Top());
        g.Run("click SettingsPanel/CloseButton");
        Assert.False(On(g, "MusicButton"));
        // Restarting without quitting must still restore music off and the notch.
        g.Start();
        g.Begin();
        Assert.Equal("0", Music(g));
        Assert.Equal(-75, Top());
        g.Run("click SettingsButton");
        Assert.Equal("音乐:关", g.Text("MusicButton/Label"));
        g.Run("click MusicButton");
        Assert.Equal("1", Music(g));
    }

    /// <summary>Pickup/expand slide the bar and swap after the slide; the menu buttons open their panels and pick the bar up, the top ones do not.</summary>
    [Fact]
    public void BottomBarSlidesAndOpensEveryPanel()
    {
        using var g = new Game();
        g.Begin();
        g.Run("click HelpPanel/CloseButton", "wait 0.6", "click PickupButton");
        // During the 0.3 s slide the old button stays, and the swap happens only after the slide.
        Assert.True(On(g, "PickupButton"));
        Assert.False(On(g, "ExpandButton"));
        g.Run("wait 0.3");
        Assert.Equal(-100, Rect("BottomButtonsRect").x);
        Assert.True(On(g, "ExpandButton"));
        Assert.False(On(g, "PickupButton"));
        g.Run("click ExpandButton", "wait 0.3");
        Assert.Equal(100, Rect("BottomButtonsRect").x);
        Assert.True(On(g, "PickupButton"));
        var all = new[] { ("Goods", "GoodsPanel"), ("Build", "FacilityPanel"), ("Task", "TaskPanel"), ("Publicity", "PublicityPanel"), ("Lottery", "LotteryPanel"), ("Settings", "SettingsPanel"), ("Help", "HelpPanel"), ("Record", "RecordPanel") };
        for (int i = 0; i < 8; i++)
        {
            var (b, p) = all[i];
            // Only the first five open panels that also pick the bar up.
            bool menu = i < 5;
            g.Run($"click {b}Button", "wait 0.6");
            Assert.True(On(g, p + "/CloseButton"), p);
            Assert.Equal(menu, On(g, "ExpandButton"));
            g.Run($"click {p}/CloseButton", "wait 0.6");
            Assert.False(On(g, p + "/CloseButton"), p);
            // The bar is expanded again so every iteration starts from the same state.
            if (menu) g.Run("click ExpandButton", "wait 0.3");
        }
    }

    /// <summary>A press shows the trail at the finger's world point; the release hides it.</summary>
    [Fact]
    public void DragTrailFollowsPressAndHidesOnRelease()
    {
        using var g = new Game();
        g.Begin();
        var seen = new List<Vector3?>();
        // Records the trail position every frame. Unity's Find returns null for an inactive
        // object, so a hidden trail shows as null.
        System.Action f = () => seen.Add(GameObject.Find("DragTrail")?.transform.position);
        PlayerLoop.OnFrame += f;
        g.Run("tap 300 500");
        PlayerLoop.OnFrame -= f;
        // A tap is one press frame and one release frame.
        Assert.Equal(2, seen.Count);
        Assert.Equal(-1.25f, seen[0].Value.x, 3);
        Assert.Equal(-460 / 192f, seen[0].Value.y, 3);
        Assert.Null(seen[1]);
    }
}
