// Shared setup for the tests: the host's own scene, a fresh engine and app state, a PlayerPrefs file
// of the test's own, and the backend stand-in in-process on a free loopback port.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class AppTest : IDisposable
{
    protected readonly StringWriter BackendLog = new StringWriter();
    protected BackendServer Backend;
    protected Host Host;
    protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
    /// <summary>What the app printed (OpenURL, Debug.Log, the clipboard).</summary>
    protected readonly StringWriter Printed = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected AppTest(int newestVersion = 8)
    {
        Backend = new BackendServer(0, newestVersion, BackendLog);
        Backend.Start();
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
        Network(true);
        Console.SetOut(TextWriter.Synchronized(Printed));
        ClearAppState();
    }

    /// <summary>Points the app's server address at the backend, or (down) at a closed port.</summary>
    protected void Network(bool up)
    {
        Environment.SetEnvironmentVariable("WWW_URL_MAP", HttpDef.URL + "=" + (up ? Backend.Url : "http://127.0.0.1:1/"));
    }

    /// <summary>Resets the engine and every static the app keeps between screens.</summary>
    protected static void ClearAppState()
    {
        Engine.Reset();
        UI.mObjRoot = null;
        UI.mUIList.Clear();
        GameAction.ActionList.Clear();
        QuanXianManager.dic_resp.Clear();
        GameConfig.IsOffLine = false;
        Tools.UserName = null;
        IosPayManager.pay_list.Clear();
        IosPayManager.device = string.Empty;
        MainManager.mShowItem = null;
        MainManager.mModeRole = null;
        MainManager.mZhenList.Clear();
        MainManager.mZhenNodeList.Clear();
        MainManager.mNodeList.Clear();
        MainManager.mNodeDic.Clear();
        MainManager.mDicShow.Clear();
        NodeManager.Clear();
        EffectManager.mDicEffect.Clear();
        UI_SelectBuy.ui_main = null;
        PayManager.OrderNode = 0;
        TestColl.IsStop = false;
        MouseManager.mIsRotate = true;
        ((System.Collections.IList)typeof(TimeManager).GetField("mEventList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    /// <summary>Starts the app as the host does and runs its first frame.</summary>
    protected void StartApp()
    {
        Host = Host.Build();
        Host.Frame();
    }

    /// <summary>Starts the app and lets its version check end, so no request is open when the backend stops.</summary>
    protected void ToSignIn()
    {
        StartApp();
        Until(() => Screen<UI_UserLogin>() != null, "the sign-in screen");
    }

    /// <summary>Runs frames until the condition holds; fails after ten seconds of real time.</summary>
    protected void Until(Func<bool> condition, string what)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out waiting for " + what);
            Host.Frame();
            Thread.Sleep(1);
        }
    }

    /// <summary>The newest open screen of that type, or null.</summary>
    protected static T Screen<T>() where T : UILayer
    {
        return UI.mUIList.OfType<T>().LastOrDefault();
    }

    /// <summary>The texts shown on screen now (the host's show).</summary>
    protected string Shown()
    {
        return Host.Show();
    }

    /// <summary>Whether a UI object of that name is on screen (active with its parents).</summary>
    protected bool Seen(string name)
    {
        return Host.FindUI(name) != null;
    }

    /// <summary>How many posts to that path the backend answered.</summary>
    protected int Posts(string path)
    {
        return Regex.Matches(BackendLog.ToString(), "backend: " + path + " ").Count;
    }

    /// <summary>The newest code the backend texted to that number.</summary>
    protected string TextedCode(string phone)
    {
        return Regex.Matches(BackendLog.ToString(), phone + @"\D*(\d{6})").Last().Groups[1].Value;
    }

    /// <summary>Signs in through the sign-in screen and waits for the main menu.</summary>
    protected void SignIn(string phone = "13900139000")
    {
        Until(() => Screen<UI_UserLogin>() != null, "the sign-in screen");
        Host.Execute("type input_username " + phone);
        Host.Execute("click text_pwd_tick");
        Until(() => BackendLog.ToString().Contains(phone), "the texted code");
        Host.Execute("type input_password " + TextedCode(phone));
        Host.Execute("click btn_login");
        Until(() => Screen<UI_Login>() != null, "the main menu");
    }

    /// <summary>
    /// Buys a module as a buyer does: from the main menu, the purchase screen's button opens the
    /// module's buy page, whose buy button opens the payment page; the test's own call to the
    /// billing stand-in marks it paid; the app's poll then finds it.
    /// </summary>
    protected void Buy(string buyButton)
    {
        Host.Execute(QuanXianManager.IsTick ? "click btn_buy2" : "click btn_buy");
        Until(() => Screen<UI_SelectBuy>() != null, "the purchase screen");
        Host.Execute("click " + buyButton);
        Until(() => Screen<UI_Buy>() != null, "the buy page");
        int before = PayManager.OrderNode;
        Host.Execute("click btn_buy");
        Until(() => PayManager.OrderNode != before, "an order");
        Assert.True(Backend.MarkPaid(PayManager.OrderNode.ToString()));
        Until(() => Screen<UI_Login>() != null, "the menu after payment");
    }

    public void Dispose()
    {
        Backend.Dispose();
        ClearAppState();
        Console.SetOut(console);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
        File.Delete(PrefsFile);
    }
}
