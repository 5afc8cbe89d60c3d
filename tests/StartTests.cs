/*
 * Checks a fresh start from the begin panel through loading into play, then that a restart keeps
 * the money but no longer shows the help text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BeginLoadsThenPlaysAndAStartResumes()
    {
        using var game = new Game();
        Assert.Contains(game.Screen(), l => l == "button Canvas/BeginPanel/Bottom/BeginButton");
        game.Run("click BeginButton", "wait 0.5");
        Assert.Equal("这是你经营的第1天", game.Text("DaysText"));
        // Half a second in, the loading bar value must lie strictly between empty and full.
        var bar = float.Parse(game.Screen().Single(l => l.StartsWith("bar ") && l.Contains("LoadingPanel")).Split(": ")[1]);
        Assert.InRange(bar, 0.01f, 0.99f);
        game.Run("wait 2.5");
        var screen = game.Screen();
        Assert.Equal("5000", game.Text("GamingPanel/MoneyText"));
        Assert.Equal("26", game.Text("GamingPanel/PopularityText"));
        Assert.Contains(screen, l => l.EndsWith("/GoodsButton"));
        Assert.Equal("点击货物按钮可以进行商品的入货或者解锁操作", game.Text("HelpPanel/AnimRect/ContentText"));
        game.Run("click GoodsButton", "wait 1", "quit");

        // The goods button was clicked before quitting, and after restarting no help text appears
        // while money stays 5000.
        game.Start();
        game.Begin();
        Assert.Null(game.Text("HelpPanel/AnimRect/ContentText"));
        Assert.Equal("5000", game.Text("GamingPanel/MoneyText"));
    }
}
