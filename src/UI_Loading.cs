/*
 * Shows loading progress as a percentage, and turns MouseManager off while the layer is entered
 * and back on at exit.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class UI_Loading : UILayer {
	
	public Text mTextLoading;
    private float __step;

    /// <summary>
    /// Expects a fraction, and the cast truncates, so 0.456 shows 45%. Equal values are skipped,
    /// and because the field starts at 0, a first call with 0 leaves the text blank.
    /// </summary>
    public void SetStep(float step)
    {
        if (__step != step)
        {
            __step = step;
            mTextLoading.text = string.Format("{0}%", (int)(__step * 100));
        }
    }

    public override void OnUpdate()
	{
	}

	public override void OnNodeLoad()
	{
	}

	public override void OnEnter()
	{
        MouseManager.Enabled = false;
    }

	public override void OnExit()
	{
        MouseManager.Enabled = true;
    }

	public override void OnBack()
	{

	}

	public override void OnButtonClick(string name, GameObject obj)
	{

	}

	public override void OnNodeAsset(string name, GameObject obj)
	{
		switch (name)
		{
			case "text_loading":
				mTextLoading = obj.GetComponent<Text>();
                mTextLoading.text = string.Empty;
                break;
		}
	}
}
