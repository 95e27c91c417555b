using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : AppTest
{
    /// <summary>The loading screen while the version is checked, then sign-in.</summary>
    [Fact]
    public void StartChecksTheVersionAndOpensSignIn()
    {
        StartApp();
        Assert.NotNull(Screen<UI_Loading>());
        Until(() => Screen<UI_UserLogin>() != null && Posts("Version/GetVersionInfo_by_type") == 1, "the sign-in screen");
        Assert.Null(Screen<UI_Loading>());
    }

    /// <summary>A failed check hints and tries again; the loading screen ignores the back key.</summary>
    [Fact]
    public void FailedVersionCheckHintsAndRetries()
    {
        Network(false);
        StartApp();
        Until(() => Shown().Contains(DB_Text.GetText("56")), "the retry hint");
        Host.Execute("key escape");
        Assert.NotNull(Screen<UI_Loading>());
        Assert.False(Application.isQuitting);
        Network(true);
        Until(() => Screen<UI_UserLogin>() != null && Posts("Version/GetVersionInfo_by_type") == 1, "the sign-in screen after the retry");
    }

    /// <summary>The saved number signs in at the next start, straight to the menu.</summary>
    [Fact]
    public void SavedNumberSignsInAtTheNextStart()
    {
        StartApp();
        SignIn();
        Assert.Contains("auto_username\t13900139000", File.ReadAllText(PrefsFile));
        ClearAppState();
        StartApp();
        Until(() => { Assert.Null(Screen<UI_UserLogin>()); return Screen<UI_Login>() != null && Posts("User/AutoLogin") == 1; }, "the menu");
        Assert.Contains("text_username \"用户：13900139000\"", Shown());
    }
}

public class UpdateTests : AppTest
{
    public UpdateTests() : base(9) { }

    /// <summary>A newer version opens the prompt with its notes; update opens the download, later goes on.</summary>
    [Fact]
    public void NewerVersionPromptsThenUpdateOrLaterGoesOnToSignIn()
    {
        StartApp();
        Until(() => Screen<UI_VersionUpdate>() != null, "the update prompt");
        Assert.Equal("版本 9\n- 修正已知问题\n- 提升模型加载速度", Screen<UI_VersionUpdate>().mTextVersionInfo.text);
        Host.Execute("key escape");
        Assert.NotNull(Screen<UI_VersionUpdate>());
        Host.Execute("click btn_update");
        Until(() => Screen<UI_UserLogin>() != null, "the sign-in screen");
        Assert.Null(Screen<UI_VersionUpdate>());
        Assert.Contains("OpenURL: https://www.anatomy-model.example/download/zhenjiu_pc_9\n", Printed.ToString());

        ClearAppState();
        StartApp();
        Until(() => Screen<UI_VersionUpdate>() != null, "the update prompt again");
        Host.Execute("click " + DB_Text.GetText("117"));
        Until(() => Screen<UI_UserLogin>() != null, "the sign-in screen");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Printed.ToString(), "OpenURL"));
    }
}
