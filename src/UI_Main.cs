/*
 * Offers two model choices and a way back to the start menu. Each choice clears all layers and
 * hands one DB_ModeInfo record to MainManager.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class UI_Main : UILayer {

	public override void OnUpdate()
	{
	}

	public override void OnNodeLoad()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnExit()
	{
	}

	public override void OnBack()
	{
		Application.Quit();
	}

	public override void OnButtonClick(string name, GameObject obj)
	{
		switch (name)
		{
			// Two button names map to each record, so either node for a choice gives the same
			// result: record "1" here and "2" below.
			case "btn_model_nan":
            case "btn_nan":
                UI.ExitAllUI();
                MainManager.ShowMode<UI_ModelInfo>(Data.FindData<DB_ModeInfo>("1", true));
                break;
			case "btn_model_nv":
            case "btn_nv":
                UI.ExitAllUI();
                MainManager.ShowMode<UI_ModelInfo>(Data.FindData<DB_ModeInfo>("2", true));
                break;
            case "btn_back":
                Close();
                // InitData is called again because it sets the start menu's button visibility and
                // runs its pay check.
                UI.EnterUI<UI_Login>().InitData();
                break;
        }
	}

	public override void OnNodeAsset(string name, GameObject obj)
	{
		switch (name)
		{
			case "lb_btn_nan":
				obj.GetComponent<Text>().text = DB_Text.GetText("59");
				break;
			case "lb_btn_nv":
				obj.GetComponent<Text>().text = DB_Text.GetText("60");
                break;
            case "text_btn_back":
                obj.GetComponent<Text>().text = DB_Text.GetText("132");
                break;
        }
	}
}
