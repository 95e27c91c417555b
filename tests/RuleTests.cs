using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : AppTest
{
    /// <summary>QuanXianManager: missing keys lock, which module opens which nodes, LU before purchase, offline opens all.</summary>
    [Fact]
    public void PermissionsUnlockNodesByModule()
    {
        Data.InitData();
        DB_Node[] nodes = new[] { "gg_lugu", "jr_xiongdaji", "qg_xin", "CV", "LI4", "LU1", "LU-jm" }.Select(id => Data.FindData<DB_Node>(id)).ToArray();
        System.Func<string> open = () => string.Concat(nodes.Select(n => QuanXianManager.IsUnlock(n) ? "1" : "0"));

        Assert.True(QuanXianManager.IsTick);
        Assert.False(QuanXianManager.IsUnlockZhenJiu || QuanXianManager.IsUnlockCeShi || QuanXianManager.IsUnlock((DB_JiBing)null));
        Assert.Equal("0000011", open());
        Assert.True(QuanXianManager.IsUnlock((DB_Node)null));

        QuanXianManager.Refersh(new Dictionary<string, string> { { "is_unlock_jirou", "True" }, { "is_unlock_xuewei", "False" } });
        Assert.Equal("1110011", open());
        Assert.False(QuanXianManager.IsTick);
        QuanXianManager.Refersh(new Dictionary<string, string> { { "is_unlock_jirou", "False" }, { "is_unlock_xuewei", "True" } });
        Assert.Equal("0001111", open());
        Assert.False(QuanXianManager.IsAllBuy);

        GameConfig.IsOffLine = true;
        QuanXianManager.dic_resp.Clear();
        Assert.Equal("1111111", open());
        Assert.True(QuanXianManager.IsAllBuy);
    }

    /// <summary>TimeManager.DelayExecute: each call fires once, on the frame it is due, earliest first; one added by a call waits its own time.</summary>
    [Fact]
    public void DelayedCallsFireOnceWhenDue()
    {
        List<string> fired = new List<string>();
        TimeManager.DelayExecute(0.5f, () => fired.Add("b"));
        TimeManager.DelayExecute(0.25f, () => { fired.Add("a"); TimeManager.DelayExecute(0.5f, () => fired.Add("c")); });
        for (int frame = 1; frame <= 4; frame++)
        {
            Engine.Frame(0.25f);
            TimeManager.GameUpdate();
            fired.Add(frame.ToString());
        }
        Assert.Equal("a1b2c34", string.Concat(fired));
    }

    /// <summary>GameAction: a new tween replaces a running one of the same kind on the same owner only.</summary>
    [Fact]
    public void NewTweenReplacesOnlyTheSameKindOnTheSameOwner()
    {
        GameObject a = new GameObject("a"), b = new GameObject("b");
        bool replacedDone = false;
        Action.MoveTo(a, new Vector3(10, 0, 0), 1, o => replacedDone = true);
        Action.ScaleTo(a, new Vector3(2, 2, 2), 1);
        Action.MoveTo(b, new Vector3(0, 10, 0), 1);
        Action.MoveTo(a, new Vector3(0, 0, 20), 0.5f);
        for (int i = 0; i < 4; i++)
        {
            Engine.Frame(0.25f);
            GameAction.ActionUpdate();
        }
        Assert.False(replacedDone);
        Assert.Equal(new Vector3(0, 0, 20), a.transform.localPosition);
        Assert.Equal(new Vector3(2, 2, 2), a.transform.localScale);
        Assert.Equal(new Vector3(0, 10, 0), b.transform.localPosition);
        Assert.Empty(GameAction.ActionList);
    }

    /// <summary>Tools.GetLen counts codes up to 255 as 1, others as 2; ScreenToIntUIPos scales to 640 high and rounds.</summary>
    [Fact]
    public void TextLengthAndScreenToUIPosition()
    {
        Assert.Equal(8, Tools.GetLen("a\u00ff\u0100穴位"));
        UnityEngine.Screen.SetResolution(1536, 2048, true);
        Assert.Equal(new Vector3(313, -2, 0), GameConfig.ScreenToIntUIPos(new Vector3(1000, -8, 5)));
    }

    /// <summary>Sign-in errors: empty fields post nothing, a refused number is shown, network failures hint 51.</summary>
    [Fact]
    public void SignInErrorsAreShownAndEmptyFieldsIgnored()
    {
        StartApp();
        Until(() => Screen<UI_UserLogin>() != null, "the sign-in screen");
        Host.Execute("click btn_login");
        Host.Execute("type input_username 13900139000");
        Host.Execute("click btn_login");
        Host.Execute("type input_username -1390013900");
        Host.Execute("click text_pwd_tick");
        Until(() => Shown().Contains("手机号码格式错误"), "the refusal");
        Host.Execute("wait 60");
        Assert.Equal(0, Posts("User/Login"));

        Network(false);
        Host.Execute("type input_username 13900139000");
        Host.Execute("click text_pwd_tick");
        Until(() => Shown().Contains(DB_Text.GetText("51")), "the code request's network hint");
        Host.Execute("wait 3");
        Host.Execute("type input_password 123456");
        Host.Execute("click btn_login");
        Until(() => Shown().Contains(DB_Text.GetText("51")), "the login's network hint");
        Assert.NotNull(Screen<UI_UserLogin>());
    }

    /// <summary>Main.EnterLogin: the saved number's sign-in retries after a network failure until it gets through.</summary>
    [Fact]
    public void AutoSignInRetriesAfterANetworkFailure()
    {
        StartApp();
        SignIn();
        UI_Login menu = Screen<UI_Login>();
        Network(false);
        Main.EnterLogin();
        Until(() => Shown().Contains(DB_Text.GetText("1")), "the reconnecting hint");
        Assert.Same(menu, Screen<UI_Login>());
        Network(true);
        Until(() => Posts("User/AutoLogin") == 1 && Screen<UI_Login>() != menu, "the menu again");
    }
}
