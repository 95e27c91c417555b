/*
 * Shows the score and star rating after a test and opens the error review. Each InitData overload
 * stores the questions and answers. It counts a question as wrong when its index is missing from
 * the dictionary or the answer does not match, turns the result into a 0–100 score and starts
 * PlayStarAnim. The multiple-choice overload keeps mQuestList set and the acupoint overload clears
 * it. btn_show_error uses that null check to choose which UI_TestErrorShow overload gets the
 * stored data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class UI_TestResult : UILayer
{
    public Text mTextScore;
    public Text mTextResult;

    //查看错误项
    public Button mBtnShowError;

    //关闭
    public Button mBtnClose;

    //评星
    public Image[] mImgStars = new Image[3];
    public Text mTextTitle;

    //题目答案
    public List<DB_Test> mQuestList;
    public Dictionary<int, int> mDicAnswer;

    public void InitData(List<DB_Test> list, Dictionary<int,int> dic)
    {
        mTextTitle.text = DB_Text.GetText("127");

        mQuestList = list;
        mDicAnswer = dic;
        int error = 0;
        for (int i = 0; i < mQuestList.Count; i++)
        {
            var db = mQuestList[i];
            if (!dic.ContainsKey(i) || dic[i] != db.Key)
            {
                error++;
            }
        }
        // Integer percentage of correct answers, rounded down: 20 questions with 3 wrong give 17 *
        // 100 / 20 = 85. The list must hold at least one question, because an empty list divides
        // by zero here.
        int score = ((mQuestList.Count - error) * 100 / mQuestList.Count);
        mTextScore.text = score.ToString();

        mTextResult.text = string.Format(DB_Text.GetText("125"), mQuestList.Count - error, error);

        PlayStarAnim(score);
    }

    public List<TestXueWeiInfo> mXueWeiList;
    public Dictionary<int, List<DB_Node>> mDicNodeAnswer;

    public void InitData(List<TestXueWeiInfo> list, Dictionary<int, List<DB_Node>> dic)
    {
        mTextTitle.text = DB_Text.GetText("128");

        // Cleared so that btn_show_error can tell this result came from the acupoint test and not
        // the multiple-choice one.
        mQuestList = null;
        mXueWeiList = list;
        mDicNodeAnswer = dic;
        int error = 0;
        for (int i = 0; i < mXueWeiList.Count; i++)
        {
            var info = mXueWeiList[i];
            if (!dic.ContainsKey(i) || !info.CheckAnswer(dic[i]))
            {
                error++;
            }
        }
        int score = ((mXueWeiList.Count - error) * 100 / mXueWeiList.Count);
        mTextScore.text = score.ToString();
        //答对数
        mTextResult.text = string.Format(DB_Text.GetText("129"), mXueWeiList.Count - error, error);
        PlayStarAnim(score);
    }

    /// <summary>
    /// Rates the score and plays the reveal. The score and result text are hidden first, and every
    /// star is hidden and tinted. Then the stars, the score and finally the result text appear one
    /// after another.
    /// </summary>
    public void PlayStarAnim(int score)
    {
        mTextScore.gameObject.SetActive(false);
        mTextResult.gameObject.SetActive(false);

        // A score of 0 gives no stars, 1 to 59 gives one, 60 to 99 gives two and only 100 gives
        // three; e.g. 85 lights two.
        int starCount = 3;
        if (score == 0)
        {
            starCount = 0;
        }
        else if (score < 60)
        {
            starCount = 1;
        }
        else if (score < 100)
        {
            starCount = 2;
        }
        else
        {
            starCount = 3;
            // A perfect score has no errors to review, so the show-error button is hidden.
            mBtnShowError.gameObject.SetActive(false);
        }
        for (int i = 0; i < mImgStars.Length; i++)
        {
            if (starCount > i)
            {
                mImgStars[i].color = Color.white;
            }
            else
            {
                // Unearned stars stay visible at 45% opacity, which is why all three are still
                // animated below.
                mImgStars[i].color = new Color(1, 1, 1, 0.45f);
            }
            mImgStars[i].gameObject.SetActive(false);
        }
        float big_time = 0.3f;
        float small_time = 0.2f;
        var init_scale = new Vector3(0.6f, 0.6f);
        var big_scale = new Vector3(1.2f, 1.2f);
        mImgStars[0].gameObject.SetActive(true);
        mImgStars[0].transform.localScale = init_scale;
        // Each step scales its object from 0.6 up to 1.2 over 0.3 s. When that finishes, the
        // object settles back to 1 over 0.2 s while the next object starts growing, so stars 1 to
        // 3 and then the score grow in a fixed chain.
        Action.ScaleTo(mImgStars[0].gameObject, big_scale, big_time, (GameObject obj) =>
        {
            Action.ScaleTo(mImgStars[0].gameObject, Vector3.one, small_time, null);
            mImgStars[1].gameObject.SetActive(true);
            mImgStars[1].transform.localScale = init_scale;
            Action.ScaleTo(mImgStars[1].gameObject, big_scale, big_time, (GameObject obj1) =>
            {
                Action.ScaleTo(mImgStars[1].gameObject, Vector3.one, small_time, null);
                mImgStars[2].gameObject.SetActive(true);
                mImgStars[2].transform.localScale = init_scale;
                Action.ScaleTo(mImgStars[2].gameObject, big_scale, big_time, (GameObject obj2) =>
                {
                    Action.ScaleTo(mImgStars[2].gameObject, Vector3.one, small_time, null);
                    mTextScore.gameObject.SetActive(true);
                    mTextScore.transform.localScale = init_scale;
                    Action.ScaleTo(mTextScore.gameObject, big_scale, big_time, (GameObject obj3) =>
                    {
                        Action.ScaleTo(mTextScore.gameObject, Vector3.one, small_time, null);
                        // The result text appears 0.3 s after the score peaks, which is 0.1 s
                        // after the score's 0.2 s settle back to 1 ends.
                        TimeManager.DelayExecute(this, small_time+0.1f, () =>
                        {
                            mTextResult.gameObject.SetActive(true);
                        });
                    });
                });
            });
        });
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

    /// <summary>
    /// Both close buttons route here, so leaving the result always returns to the test mode
    /// selection screen.
    /// </summary>
    public override void OnBack()
    {
        Close();
        UI.EnterUI<UI_TestMain>();
    }

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "btn_back":
            case "btn_close":
                OnBack();
                break;
            case "btn_show_error":
                //显示错误
                if (mQuestList != null)
                {
                    UI.EnterUI<UI_TestErrorShow>().InitData(mQuestList, mDicAnswer);
                }
                else
                {
                    UI.EnterUI<UI_TestErrorShow>().InitData(mXueWeiList, mDicNodeAnswer);
                }
                break;
            default:
                break;
        }
    }

    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "img_star_1":
                mImgStars[0] = obj.GetComponent<Image>();
                break;
            case "img_star_2":
                mImgStars[1] = obj.GetComponent<Image>();
                break;
            case "img_star_3":
                mImgStars[2] = obj.GetComponent<Image>();
                break;
            case "text_score":
                mTextScore = obj.GetComponent<Text>();
                break;
            case "text_result":
                mTextResult = obj.GetComponent<Text>();
                mTextResult.text = string.Empty;
                break;
            case "btn_show_error":
                mBtnShowError = obj.GetComponent<Button>();
                break;
            case "btn_close":
                mBtnClose = obj.GetComponent<Button>();
                break;
            case "text_title":
                mTextTitle = obj.GetComponent<Text>();
                mTextTitle.text = string.Empty;
                break;
            case "text_btn_next":
                //确定
                obj.GetComponent<Text>().text = DB_Text.GetText("131");
                break;
            case "text_btn_back":
                //返回
                obj.GetComponent<Text>().text = DB_Text.GetText("132");
                break;
            case "text_btn_show_error":
                //查看错误
                obj.GetComponent<Text>().text = DB_Text.GetText("133");
                break;

            default:
                break;
        }
    }
    #endregion
}
