/*
 * Builds the wrong-answer review for a finished test as one scrolling block of text. Each InitData
 * overload walks the questions in order. A question counts as wrong when the answer dictionary has
 * no entry for its index or the entry does not match, and the method then appends its number and
 * correct answer. The multiple-choice overload always hides the look button. The acupoint overload
 * collects the wrong items' keys in mAnswerList and hides the look button only when that list
 * stays empty; btn_look later hands the list to UI_TestShowErrorXueWei.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine.UI;

public class UI_TestErrorShow : UILayer
{
    public ScrollRect mScroll;
    public Text mTextErrorList;
    public Button mBtnLook;
    public Button mBtnClose;

    /// <summary>
    /// Keys of acupoint questions answered wrong, filled only by the acupoint InitData and passed
    /// to the acupoint viewer when btn_look is pressed.
    /// </summary>
    public List<DB_Node> mAnswerList = new List<DB_Node>();

    /// <summary>
    /// The dictionary maps a 0-based question index to the chosen option, while Key is the correct
    /// option counted from 1, so Key 2 reads Answers[1]; questions are printed numbered from 1.
    /// </summary>
    public void InitData(List<DB_Test> list, Dictionary<int,int> dic)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < list.Count; i++)
        {
            DB_Test db = list[i];
            //题目错误
            if (!dic.ContainsKey(i) || dic[i] != db.Key)
            {
                sb.AppendLine(string.Format("{0}.{1}", i + 1, db.Quest));
                sb.AppendLine(string.Format("  <color=#d83131>{0} {1}</color>", DB_Text.GetText("120"), db.Answers[db.Key - 1]));
            }
        }
        mTextErrorList.text = sb.ToString();
        // Fixes the width at 450 and sets the height to the text's preferred height, so the scroll
        // view's content grows to hold every listed error.
        mTextErrorList.rectTransform.sizeDelta = new Vector2(450, mTextErrorList.preferredHeight);

        // This overload never fills mAnswerList, so the look button is hidden and the close button
        // is placed at (0, -160) instead.
        mBtnLook.gameObject.SetActive(false);
        mBtnClose.image.rectTransform.anchoredPosition = new Vector2(0, -160);
    }

    /// <summary>
    /// Joins node names with a space after each, e.g. nodes A and B give "A B "; an empty list
    /// gives an empty string.
    /// </summary>
    string GetStr(List<DB_Node> list)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var v in list)
        {
            sb.Append(v.Name + " ");
        }
        return sb.ToString();
    }

    public void InitData(List<TestXueWeiInfo> list, Dictionary<int, List<DB_Node>> dic)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < list.Count; i++)
        {
            TestXueWeiInfo info = list[i];
            //题目错误
            if (!dic.ContainsKey(i) || !info.CheckAnswer(dic[i]))
            {
                mAnswerList.Add(info.mKey);
                sb.AppendLine(string.Format(DB_Text.GetText("136"), i + 1, info.db_xuewei.AnswerStr));
                sb.AppendLine(string.Format(DB_Text.GetText("10015"), info.db_xuewei.AnswerStr.Replace('、', ' ')));
                // An index with no entry means the question was left unanswered, which gets its
                // own fixed line instead of the chosen nodes.
                if (dic.ContainsKey(i))
                {
                    sb.AppendLine(string.Format(DB_Text.GetText("10016"), GetStr(dic[i])));
                }
                else
                {
                    sb.AppendLine(DB_Text.GetText("10017"));
                }
            }
        }
        mTextErrorList.text = sb.ToString();
        mTextErrorList.rectTransform.sizeDelta = new Vector2(450, mTextErrorList.preferredHeight);

        if (mAnswerList.Count == 0)
        {
            mBtnLook.gameObject.SetActive(false);
            mBtnClose.image.rectTransform.anchoredPosition = new Vector2(0, -160);
        }
    }

    #region	//覆盖函数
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
        Close();
    }

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "btn_back":
            case "btn_close":
                Close();
                break;
            case "btn_look":
                //查看穴位
                UI.ExitAllUI();
                MouseManager.Reset();
                MainManager.ResetAnchor();
                UI.EnterUI<UI_TestShowErrorXueWei>().InitData(mAnswerList);
                break;
            default:
                break;
        }
    }

    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "scroll_view":
                mScroll = obj.GetComponent<ScrollRect>();
                break;
            case "lb_error_list":
                mTextErrorList = obj.GetComponent<Text>();
                mTextErrorList.text = string.Empty;
                break;
            case "btn_close":
                mBtnClose = obj.GetComponent<Button>();
                break;
            case "btn_look":
                mBtnLook = obj.GetComponent<Button>();
                break;

            case "text_title":
                obj.GetComponent<Text>().text = DB_Text.GetText("130");
                break;
            case "text_btn_next":
                obj.GetComponent<Text>().text = DB_Text.GetText("131");
                break;
            case "text_btn_back":
                obj.GetComponent<Text>().text = DB_Text.GetText("132");
                break;
            case "text_btn_look":
                //查看穴位
                obj.GetComponent<Text>().text = DB_Text.GetText("135");
                break;

            default:
                break;
        }
    }
    #endregion
}
