/*
 * Tests drive the app through text commands sent to Host.Execute and check the results in three
 * ways: the screen as text from Shown(), open screens through Screen<T>(), and server requests
 * counted by Posts. The tests cover sign-in with its code countdown, the menu for users with and
 * without purchases, buying and payment polling, the buy page guide, native callbacks, stacked
 * hints, and the back key on each screen. Most tests start with StartApp and SignIn, or with
 * ToSignIn. Until polls a condition and takes a label that names what it waits for.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : AppTest
{
    /// <summary>The number is checked, one code per 60 s countdown, a refused login is shown, then login.</summary>
    [Fact]
    public void SignInChecksTheNumberCountsDownAndShowsARefusal()
    {
        ToSignIn();
        // 1390013900 has ten digits, one short of 13900139000. Its tick click must not request a
        // code, so the later check that User/GetCode was posted exactly once counts only the
        // second number.
        Host.Execute("type input_username 1390013900");
        Host.Execute("click text_pwd_tick");
        Host.Execute("type input_username 13900139000");
        Host.Execute("click text_pwd_tick");
        // The label counts down after an accepted request, and showing 59 proves the 60 s
        // countdown has begun.
        Assert.Contains("text_pwd_tick \"59秒后重新获取\"", Shown());
        // A click during the countdown must not post another code request, which is why GetCode
        // stays at one.
        Host.Execute("click text_pwd_tick");
        // 12345 is not the texted code, so the server refuses it and UI_UserLogin stays open.
        Host.Execute("type input_password 12345");
        Host.Execute("click btn_login");
        Until(() => Shown().Contains("验证码错误"), "the refusal");
        Assert.Equal(1, Posts("User/GetCode"));
        Assert.NotNull(Screen<UI_UserLogin>());
        // Waiting the full 60 s lets the countdown run out, so the label returns to its idle text.
        Host.Execute("wait 60");
        Assert.Contains("text_pwd_tick \"获取验证码\"", Shown());

        // TextedCode reads the code the backend sent to that number, so this login succeeds.
        Host.Execute("type input_password " + TextedCode("13900139000"));
        Host.Execute("click btn_login");
        Until(() => Screen<UI_Login>() != null, "the menu");
        // A successful login stores the number under auto_username in the prefs file, written as a
        // key, a tab and the value.
        Assert.Contains("auto_username\t13900139000", File.ReadAllText(PrefsFile));
    }

    /// <summary>User shown, buttons of a user who bought nothing, the guide once, copy, help, back quits.</summary>
    [Fact]
    public void MenuShowsTheUserGuidesOnceCopiesHelpsAndQuitsOnBack()
    {
        StartApp();
        SignIn();
        Assert.Contains("text_username \"用户：13900139000\"", Shown());
        // With nothing bought, only buy2 and try appear; buy, go, test and help appear once a
        // module is owned.
        Assert.True(Seen("btn_buy2") && Seen("btn_try"));
        Assert.False(Seen("btn_buy") || Seen("btn_go") || Seen("btn_test") || Seen("btn_help"));
        // Guide text 147 shows on the first menu visit. btn_ok closes UI_YinDao_Login, and a later
        // return from the purchase list must not reopen it.
        Assert.Contains(DB_Text.GetText("147"), Shown());
        Host.Execute("click btn_ok");
        Assert.Null(Screen<UI_YinDao_Login>());

        // Copy puts SystemInfo.deviceUniqueIdentifier on the clipboard and shows hint 10013.
        Host.Execute("click btn_copy");
        Assert.Contains(DB_Text.GetText("10013"), Shown());
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, GUIUtility.systemCopyBuffer);
        Host.Execute("click btn_help2");
        // Only the first line of text 85 is compared.
        Assert.Contains(DB_Text.GetText("85").Split('\n')[0], Shown());
        // Escape on the help screen closes only that screen: the app keeps running and the menu
        // remains.
        Host.Execute("key escape");
        Assert.Null(Screen<UI_Help>());
        Assert.False(Application.isQuitting);
        Assert.NotNull(Screen<UI_Login>());

        Host.Execute("click btn_buy2");
        Host.Execute("click btn_back");
        Assert.NotNull(Screen<UI_Login>());
        Assert.Null(Screen<UI_YinDao_Login>());
        // Escape on the menu itself quits the app.
        Host.Execute("key escape");
        Assert.True(Application.isQuitting);
    }

    /// <summary>Prices and owned marks, order of purchase, payment page and polling, the menu after, already owned.</summary>
    [Fact]
    public void PurchaseOpensThePaymentPagePollsAndUnlocks()
    {
        StartApp();
        SignIn();
        Host.Execute("click btn_buy2");
        // Guide 160 shows on the first visit to the purchase list, and btn_ok dismisses it.
        Assert.Contains(DB_Text.GetText("160"), Shown());
        Host.Execute("click btn_ok");
        string list = Shown();
        // Each expected string stops after the price digits with no closing quote, so it only has
        // to match the start of the shown value.
        foreach (string cost in new[] { "all_cost \"￥98", "xuewei_cost \"￥45", "jirou_cost \"￥45", "zhenjiu_cost \"￥68", "test_cost \"￥30" })
            Assert.Contains(cost, list);
        Assert.True(Seen("text_weigoumai") && Seen("img_all_buy") && Seen("img_xuewei_buy"));
        Assert.False(Seen("img_xuewei_yi") || Seen("img_all_yi"));
        // The full bundle is refused until the point module is owned, and the hint names the
        // module still needed.
        Host.Execute("click img_all_buy");
        Assert.Contains("请先购买：穴位", Shown());

        Host.Execute("click img_xuewei_buy");
        Until(() => Screen<UI_Buy>() != null, "the buy page");
        Host.Execute("click btn_buy");
        // btn_buy opens the payment page in the browser, which Printed captures as an OpenURL
        // line, and then polls the order. Two or more CheckBuyInfo_by_type posts show the polling
        // repeats.
        Until(() => Posts("Pay/CheckBuyInfo_by_type") >= 2, "the order polled");
        Assert.Contains("OpenURL: https://www.anatomy-model.example//pay/StartPay?OrderNo=" + PayManager.OrderNode + "\n", Printed.ToString());
        // MarkPaid returns true for a known order number. The next poll then finds the order paid,
        // and the app goes back to the menu with hint 57.
        Assert.True(Backend.MarkPaid(PayManager.OrderNode.ToString()));
        Until(() => Screen<UI_Login>() != null, "the menu after payment");
        Assert.Contains(DB_Text.GetText("57"), Shown());
        Assert.True(Seen("btn_buy") && Seen("btn_go") && Seen("btn_test") && Seen("btn_help"));
        Assert.False(Seen("btn_buy2") || Seen("btn_try"));

        // On the second visit the UI_YinDao_SelectBuy_Wei guide stays closed, and the owned mark
        // img_xuewei_yi replaces the point module's buy button.
        Host.Execute("click btn_buy");
        Assert.Null(Screen<UI_YinDao_SelectBuy_Wei>());
        Assert.True(Seen("img_xuewei_yi") && Seen("img_jirou_buy"));
        Assert.False(Seen("img_xuewei_buy"));
        // Calling Buy directly for an owned module shows hint 168 one frame later.
        // get_cost_by_type stays at one post.
        Screen<UI_SelectBuy>().Buy("zhenjiu_xuewei", "穴位");
        Host.Frame();
        Assert.Contains(DB_Text.GetText("168"), Shown());
        Assert.Equal(1, Posts("Pay/get_cost_by_type"));

        Host.Execute("click btn_back");
        // Once every module is owned, the menu swaps btn_help for btn_help2 and hides btn_buy.
        Buy("img_jirou_buy");
        Buy("img_all_buy");
        Assert.True(Seen("btn_help2") && Seen("btn_go"));
        Assert.False(Seen("btn_buy") || Seen("btn_help"));
        Host.Execute("click btn_help2");
        Assert.NotNull(Screen<UI_Help>());
    }

    /// <summary>The buy page from the purchase list, its three-step guide the first time, redeem, back; the gender choice from the menu.</summary>
    [Fact]
    public void BuyPageGuidesInThreeStepsAndGenderChoiceOpensAModel()
    {
        StartApp();
        SignIn();
        Host.Execute("click btn_buy2");
        Host.Execute("click btn_ok");
        Host.Execute("click img_xuewei_buy");
        Until(() => Screen<UI_Buy>() != null, "the buy page");
        // Opening the buy page closes the purchase list.
        Assert.Null(Screen<UI_SelectBuy>());
        Assert.Contains("text_name \"穴位\"", Shown());
        Assert.Contains("text_cost \"￥45（一次购买，永久使用）\"", Shown());
        // The first visit runs a three-step guide. Text 144 shows first, btn_ok brings 145,
        // btn_close brings 146, and a final btn_ok closes UI_YinDao_Buy_3.
        Assert.Contains(DB_Text.GetText("144"), Shown());
        Host.Execute("click btn_ok");
        Assert.Contains(DB_Text.GetText("145"), Shown());
        Host.Execute("click btn_close");
        Assert.Contains(DB_Text.GetText("146"), Shown());
        Host.Execute("click btn_ok");
        Assert.Null(Screen<UI_YinDao_Buy_3>());

        // Redeeming the code ABC posts to the server, and the test waits until hint 54 appears.
        Host.Execute("type input_cdkey ABC");
        Host.Execute("click btn_ok");
        Until(() => Shown().Contains(DB_Text.GetText("54")), "the redeem hint");
        Host.Execute("click btn_back");
        Assert.Null(Screen<UI_Buy>());
        Host.Execute("click img_xuewei_buy");
        Until(() => Screen<UI_Buy>() != null, "the buy page again");
        // On the second visit to the buy page the guide does not run again.
        Assert.Null(Screen<UI_YinDao_Buy_1>());
        // The first back closes the buy page and the second closes the purchase list, returning to
        // the menu.
        Host.Execute("click btn_back");
        Host.Execute("click btn_back");

        // btn_try replaces the menu with the gender choice, and back from it returns to the menu
        // and closes UI_Main.
        Host.Execute("click btn_try");
        Assert.Null(Screen<UI_Login>());
        Assert.Contains("lb_btn_nv \"女\"", Shown());
        Host.Execute("click btn_back");
        Assert.Null(Screen<UI_Main>());
        Assert.True(Seen("btn_try"));
        Host.Execute("click btn_try");
        // btn_nv loads the woman model, and afterwards UI_ModelInfo is the only open screen.
        Host.Execute("click btn_nv");
        Until(() => Screen<UI_ModelInfo>() != null, "the model screen");
        Assert.Equal("woman(Clone)", MainManager.mModeRole.name);
        Assert.Single(UI.mUIList);

        Host.Execute("click btn_back");
        Host.Execute("click btn_try");
        // Escape on the gender choice quits the app, just as it does on the menu.
        Host.Execute("key escape");
        Assert.True(Application.isQuitting);
    }

    /// <summary>Payment result, device type, receipt checks, restore, cancel, and a pending receipt checked at the menu.</summary>
    [Fact]
    public void NativeCallbacksCheckPaymentsReceiptsRestoreAndCancel()
    {
        StartApp();
        SignIn();
        // "send Main <method> <arg>" calls that method as a native callback would, so SetDeivce
        // stores the device type.
        Host.Execute("send Main SetDeivce iPad");
        Assert.Equal("iPad", IosPayManager.device);
        Buy("img_xuewei_buy");
        // Result 6001 opens no loading screen. Result 9000 opens UI_Loading with hint 58, then
        // returns to the menu with btn_go unlocked.
        Host.Execute("send Main pay_call 6001");
        Assert.Null(Screen<UI_Loading>());
        Host.Execute("send Main pay_call 9000");
        Assert.NotNull(Screen<UI_Loading>());
        Assert.Contains(DB_Text.GetText("58"), Shown());
        Until(() => Screen<UI_Loading>() == null && Screen<UI_Login>() != null, "the menu after the payment result");
        Assert.True(Seen("btn_go"));

        // IOSCheck and PaypalCheck each post one receipt check and empty pay_list. Afterwards
        // receipt-1 is no longer in the prefs file.
        Host.Execute("send Main IOSCheck receipt-1");
        Until(() => Posts("Pay/IOSPayCheck_by_type") == 1 && IosPayManager.pay_list.Count == 0, "the receipt check");
        Host.Execute("send Main PaypalCheck P-1");
        Until(() => Posts("Pay/IOSPayCheck_by_type") == 2 && IosPayManager.pay_list.Count == 0, "the second receipt check");
        Assert.DoesNotContain("receipt-1", File.ReadAllText(PrefsFile));

        // StartHuiFu first shows hint 10001, then 10003 once the server answers.
        Host.Execute("send Main StartHuiFu r");
        Assert.Contains(DB_Text.GetText("10001"), Shown());
        Until(() => Shown().Contains(DB_Text.GetText("10003")), "nothing to restore");

        Host.Execute("click btn_buy");
        // A receipt queued with AddPay while the purchase list is open is checked after
        // IOSCancelCheck. That check closes the list and is the third receipt post.
        IosPayManager.AddPay("1001", "left-over");
        Host.Execute("send Main IOSCancelCheck");
        Assert.Null(Screen<UI_SelectBuy>());
        Assert.NotNull(Screen<UI_Login>());
        Until(() => Posts("Pay/IOSPayCheck_by_type") == 3 && IosPayManager.pay_list.Count == 0, "the pending receipt checked");
    }

    /// <summary>Hints show, stack newest lowest, and go after 3 s, fading in the last one.</summary>
    [Fact]
    public void HintsStackAndGoAfterThreeSeconds()
    {
        ToSignIn();
        Tools.MessageHint("一");
        // A frame between the two hints keeps them in creation order in mItemList.
        Host.Frame();
        Tools.MessageHint("二");
        Host.Execute("wait 0.5");
        List<Item_Message> items = Tools.ui_message.mItemList;
        // The older hint sits at y 139 and the newer at y 100, so each new hint goes 39 lower. By
        // 0.5 s the newest has reached full scale.
        Assert.Equal(new[] { "一", "二" }, items.Select(i => i.mTextMsg.text));
        Assert.Equal(new[] { 139f, 100f }, items.Select(i => i.transform.localPosition.y));
        Assert.Equal(Vector3.one, items[1].transform.localScale);
        // At about 2.5 s the first hint is part-way faded (alpha strictly between 0.01 and 0.99)
        // while the second still shows. By about 3.1 s both have gone.
        Host.Execute("wait 2");
        Assert.InRange(items[0].mTextMsg.color.a, 0.01f, 0.99f);
        Assert.Contains("text_msg \"二\"", Shown());
        Host.Execute("wait 0.6");
        Assert.DoesNotContain("text_msg", Shown());
    }

    /// <summary>The back key on each screen does what its OnBack says (the menu's and UI_Main's quit: see above).</summary>
    [Fact]
    public void BackKeyDoesWhatEachScreenSays()
    {
        ToSignIn();
        // The point module is marked unlocked in QuanXianManager before the screens are entered.
        QuanXianManager.SetInfo(QuanXianManager.is_unlock_xuewei, "True");
        // Each entry reads "screen>open screens after escape". An empty right side means the
        // screen closed itself, its own name means escape is ignored, and another name means
        // escape opened that screen.
        foreach (string c in new[] { "UI_Loading>UI_Loading", "UI_VersionUpdate>UI_VersionUpdate", "UI_UserLogin>UI_UserLogin",
            "UI_SelectBuy>UI_SelectBuy", "UI_Buy>UI_Buy", "UI_TestMain>UI_TestMain", "UI_Help>", "UI_NodeInfo>", "UI_TestErrorShow>",
            "UI_Test>UI_TestMain", "UI_TestResult>UI_TestMain", "UI_Test_ZhangJie>UI_TestMain", "UI_TestXueWei>UI_TestMain",
            "UI_TestShowErrorXueWei>UI_TestMain", "UI_YinDao_Buy_1>UI_YinDao_Buy_2", "UI_YinDao_Buy_2>UI_YinDao_Buy_3",
            "UI_YinDao_Buy_3>", "UI_YinDao_Login>", "UI_YinDao_SelectBuy>", "UI_YinDao_SelectBuy_Wei>" })
        {
            string[] s = c.Split('>');
            UI.ExitAllUI();
            // EnterUI is generic, so reflection builds it for each type found by name in the UI
            // assembly.
            typeof(UI).GetMethod("EnterUI").MakeGenericMethod(typeof(UI).Assembly.GetType(s[0])).Invoke(null, null);
            // One frame lets the new screen start before the key arrives.
            Host.Frame();
            Host.Execute("key escape");
            Assert.Equal(s[1], string.Join(",", UI.mUIList.Select(u => u.GetType().Name)));
        }
        UI.ExitAllUI();
        // On the model screen, escape returns to UI_Login and destroys the model without quitting.
        MainManager.ShowMode<UI_ModelInfo>(Data.FindData<DB_ModeInfo>("1"));
        Until(() => Screen<UI_ModelInfo>() != null, "the model screen");
        Host.Execute("key escape");
        Assert.Equal("UI_Login", string.Join(",", UI.mUIList.Select(u => u.GetType().Name)));
        Assert.True(MainManager.mModeRole == null);
        Assert.False(Application.isQuitting);
    }
}
