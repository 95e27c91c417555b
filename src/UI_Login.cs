/*
 * Builds the start menu. InitData shows a label made from the device value, picks which buttons
 * are visible from the QuanXianManager flags, then asks IosPayManager to check any entries in its
 * pay list. The buttons lead to the purchase selection, help, main and test layers, or copy the
 * device identifier. OnNodeAsset must bind the button and text fields before InitData runs,
 * because InitData only toggles them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Login : UILayer {

    public Button mBtnBuy;
    public Button mBtnBuyYi;
    public Button mBtnHelp;
    public Button mBtnGo;
    public Button mBtnTest;
    public Button mBtnBuy2;
    public Button mBtnHelp2;
    public Button mBtnTry;

    public Text mTextDevice;
    public Text mTextUserName;

    public void InitData()
    {
        // The device label is hidden through its parent, so its whole container disappears.
        mTextDevice.transform.parent.gameObject.SetActive(false);
        mTextUserName.text = string.Format(DB_Text.GetText("10012"), Tools.GetDevice());

        // When IsTick is set, buy2, try and help2 keep whatever active state they already have;
        // only the other branch sets them.
        if (QuanXianManager.IsTick)
        {
            mBtnBuy.gameObject.SetActive(false);
            mBtnBuyYi.gameObject.SetActive(false);
            mBtnHelp.gameObject.SetActive(false);
            mBtnGo.gameObject.SetActive(false);
            mBtnTest.gameObject.SetActive(false);

            if (QuanXianManager.IsTick)
            {
                // The flag is saved before the guide opens, so the guide shows at most once per
                // install.
                if (PlayerPrefs.GetInt("yindao_login", 0) == 0)
                {
                    PlayerPrefs.SetInt("yindao_login", 1);
                    PlayerPrefs.Save();
                    UI.EnterUI<UI_YinDao_Login>();
                }
            }
        }
        else
        {
            mBtnBuy2.gameObject.SetActive(false);
            mBtnTry.gameObject.SetActive(false);
            // IsAllBuy swaps the buy and help buttons for the second help button; buy_yi stays
            // hidden in both cases.
            if (QuanXianManager.IsAllBuy)
            {
                mBtnBuy.gameObject.SetActive(false);
                mBtnBuyYi.gameObject.SetActive(false);
                mBtnHelp2.gameObject.SetActive(true);
                mBtnHelp.gameObject.SetActive(false);
            }
            else
            {
                mBtnBuy.gameObject.SetActive(true);
                mBtnBuyYi.gameObject.SetActive(false);
                mBtnHelp2.gameObject.SetActive(false);
                mBtnHelp.gameObject.SetActive(true);
            }
        }

        // Runs on every InitData call, including the return from the main layer's back button.
        if (IosPayManager.pay_list.Count > 0)
        {
            IosPayManager.IOSCheck();
        }
    }

    public override void OnNodeLoad()
	{
	}

	public override void OnBack()
	{
        Application.Quit();
    }

    public void Activity()
    {

    }
    public override void OnButtonClick(string name, GameObject obj)
	{
		switch (name)
		{
			case "btn_buy":
            case "btn_buy2":
                Close();
                UI.EnterUI<UI_SelectBuy>().InitData();
                break;
			// Help opens without closing this layer, unlike the other navigation buttons.
			case "btn_help":
            case "btn_help2":
                UI.EnterUI<UI_Help>();
				break;
			case "btn_go":
            case "btn_try":
                // The menu closes and the gender choice opens, which loads the model. The same path
                // serves both the go and the try buttons.
                Close();
                UI.EnterUI<UI_Main>();
                break;
			case "btn_test":
                // Without IsUnlockCeShi the layer stays open and only a hint is shown.
                if (QuanXianManager.IsUnlockCeShi)
                {
                    Close();
                    UI.EnterUI<UI_TestMain>();
                }
                else
                {
                    Tools.MessageHint(DB_Text.GetText("17"));
                }
                break;
            case "btn_copy":
                // Copies Unity's SystemInfo.deviceUniqueIdentifier, then confirms with a hint.
                Tools.CopyText(SystemInfo.deviceUniqueIdentifier);
                Tools.MessageHint(DB_Text.GetText("10013"));
                break;
        }
	}

	public override void OnNodeAsset(string name, GameObject obj)
	{
		switch (name)
		{
			case "btn_buy":
				mBtnBuy = obj.GetComponent<Button>();
				break;
			case "btn_buy_yi":
				mBtnBuyYi = obj.GetComponent<Button>();
				break;
			case "btn_help":
				mBtnHelp = obj.GetComponent<Button>();
				break;
			case "btn_go":
				mBtnGo = obj.GetComponent<Button>();
				break;
			case "btn_test":
				mBtnTest = obj.GetComponent<Button>();
                break;
            case "btn_buy2":
                mBtnBuy2 = obj.GetComponent<Button>();
                break;
            case "btn_help2":
                mBtnHelp2 = obj.GetComponent<Button>();
                break;
            case "btn_try":
                mBtnTry = obj.GetComponent<Button>();
                break;
            case "text_banquan":
				obj.GetComponent<Text>().text = DB_Text.GetText("148");
				break;
			case "text_device":
                mTextDevice = obj.GetComponent<Text>();
				break;
            case "text_username":
                mTextUserName = obj.GetComponent<Text>();
                break;
		}
	}
}
