/*
 * Login screen that requests a code for a numeric username and then logs in with it. OnNodeAsset
 * binds the inputs and the clickable code label from loaded nodes, and OnButtonClick routes clicks
 * to GetCode or Login. OnUpdate counts down a 60-second cooldown in code_down and redraws the
 * label through SetCodeTick each frame. A successful login saves the username, exits all screens,
 * passes the response to QuanXianManager.Refersh and opens UI_Login.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_UserLogin : UILayer
{
    public InputField mInputUserName;
    public InputField mInputPassword;
    public Text mTextPwdTick;

    public void InitData()
    {
        mInputUserName.text = string.Empty;
        mInputPassword.text = string.Empty;
        SetCodeTick(0);
    }

    /// <summary>
    /// Seconds left before another code request is allowed; zero or below means no countdown is
    /// running.
    /// </summary>
    float code_down = 0;

    /// <summary>
    /// At zero or below it shows the ready text; otherwise it shows the countdown with seconds
    /// truncated by the cast, so 59.7 displays as 59.
    /// </summary>
    public void SetCodeTick(float sec)
    {
        if (sec <= 0)
        {
            mTextPwdTick.text = DB_Text.GetText("10018");
            mTextPwdTick.color = new Color32(63, 113, 232, 255);
        }
        else
        {
            mTextPwdTick.text = string.Format(DB_Text.GetText("10019"), (int)sec);
            mTextPwdTick.color = new Color32(120, 128, 150, 255);
        }
    }

    public override void OnUpdate()
    {
        if (code_down > 0)
        {
            code_down -= Time.deltaTime;
            // The clamp makes the last tick pass exactly 0, switching to the ready text instead of
            // a negative count.
            SetCodeTick(Mathf.Max(0, code_down));
        }
    }

    public override void OnNodeLoad()
    {
    }

    public override void OnEnter()
    {
        // An empty value has length 0 (under 11), so the label starts in the inactive color when
        // no countdown runs.
        OnValueChange(string.Empty);
    }

    public override void OnExit()
    {

    }

    public override void OnBack()
    {

    }


    public void GetCode()
    {
        if (code_down > 0) return;

        string username = mInputUserName.text;
        long tel;
        // Needs at least 11 characters that parse as a single long; input too large for long fails
        // the parse.
        if (username.Length < 11 || !long.TryParse(username, out tel))
        {
            Debug.Log("格式错误");
            return;
        }

        Dictionary<string, string> dic_req = new Dictionary<string, string>();
        dic_req.Add("type", "zhenjiu");
        dic_req.Add("username", username);


        // Any response holding a result key has that text shown to the user.
        HttpComment.Call(HttpDef.Http_UserGetCode, dic_req,
            (Dictionary<string, string> dic_resp) =>
            {
                if(dic_resp.ContainsKey("result"))
                {
                    Tools.MessageHint(dic_resp["result"]);
                    SetCodeTick(0);
                }
            }, 
            (string msg) =>
            {
                Tools.MessageHint(DB_Text.GetText("51"));
            });
        // The cooldown starts as soon as the request is sent, whatever the reply; the failure
        // callback does not clear it.
        code_down = 60;
        SetCodeTick(code_down);
    }

    public void Login()
    {
        string username = mInputUserName.text;
        string code = mInputPassword.text;
        // An empty username or code returns silently without any message.
        if (string.IsNullOrEmpty(username))
        {
            return;
        }
        if (string.IsNullOrEmpty(code))
        {
            return;
        }

        Dictionary<string, string> dic_req = new Dictionary<string, string>();
        dic_req.Add("type", "zhenjiu");
        dic_req.Add("dev_num", SystemInfo.deviceUniqueIdentifier);
        dic_req.Add("username", username);
        dic_req.Add("code", code);
        HttpComment.Call(HttpDef.Http_Login, dic_req,
            (Dictionary<string, string> dic_resp) =>
            {
                // Any response with a result key stops here: its text is shown and nothing is
                // stored.
                if (dic_resp.ContainsKey("result"))
                {
                    Tools.MessageHint(dic_resp["result"]);
                    return;
                }
                // Saved before the screen switch so the username persists across sessions under
                // auto_username.
                PlayerPrefs.SetString("auto_username", username);
                PlayerPrefs.Save();
                Tools.UserName = username;
                // All screens are exited first, so UI_Login is entered onto a cleared UI.
                UI.ExitAllUI();
                QuanXianManager.Refersh(dic_resp);

                UI.EnterUI<UI_Login>().InitData();
            },
            (string msg) =>
            {
                Tools.MessageHint(DB_Text.GetText("51"));
            });
    }

    /// <summary>
    /// Recolors only while no countdown runs. The threshold of 11 matches GetCode's minimum
    /// username length.
    /// </summary>
    public void OnValueChange(string val)
    {
        if (code_down <= 0)
        {
            if (val.Length >= 11)
            {
                mTextPwdTick.color = new Color32(63, 113, 232, 255);
            }
            else
            {
                mTextPwdTick.color = new Color32(120, 128, 150, 255);
            }
        }
    }

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "text_pwd_tick":
                GetCode();
                break;
            case "btn_login":
                Login();
                break;
        }
    }

    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "input_username":
                mInputUserName = obj.GetComponent<InputField>();
                // Typing in the username field recolors the code label live.
                mInputUserName.onValueChanged.AddListener(OnValueChange);
                break;
            case "input_password":
                mInputPassword = obj.GetComponent<InputField>();
                break;
            case "text_pwd_tick":
                mTextPwdTick = obj.GetComponent<Text>();
                break;
        }
    }
}
