/*
 * Test mode selection screen: loading it clears the shown model, and each button closes this layer
 * before opening the next one, which is login, chapter tests, a 20-question practice or the
 * acupoint test.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 测试模块,选择模式界面
/// </summary>
public class UI_TestMain : UILayer
{
    #region	//覆盖函数
    public override void OnUpdate()
    {

    }

    public override void OnNodeLoad()
    {
        //每次进来模型都设置回隐藏
        MainManager.ClearModel();
    }

    public override void OnEnter()
    {

    }

    public override void OnExit()
    {

    }

    public override void OnBack()
    {

    }

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "btn_back":
                Close();
                UI.EnterUI<UI_Login>().InitData();
                break;
            case "btn_zhangjie":
                Close();
                UI.EnterUI<UI_Test_ZhangJie>().InitData();
                break;
            case "btn_lianxi":
                //直接随机20道题
                Close();
                // Practice skips chapter selection and hands UI_Test the list from
                // TestManager.GetQuest(20) directly.
                UI.EnterUI<UI_Test>().InitData(TestManager.GetQuest(20));
                break;
            case "btn_dianxue":
                Close();
                // The acupoint test opens through MainManager.ShowMode with the mode record found
                // under key "1", not through UI.EnterUI.
                MainManager.ShowMode<UI_TestXueWei>(Data.FindData<DB_ModeInfo>("1", true));
                break;
            default:
                break;
        }
    }

    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "text_btn_back":
                //返回
                obj.GetComponent<Text>().text = DB_Text.GetText("132");
                break;
            case "text_tick":
                //测试
                obj.GetComponent<Text>().text = DB_Text.GetText("142");
                break;
            default:
                break;
        }
    }
    #endregion
}
