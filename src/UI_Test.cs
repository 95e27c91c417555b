/*
 * Runs a paged quiz over a list of DB_Test questions, each shown with five answer choices bound to
 * toggles. OnNodeAsset must bind the toggles, texts and buttons, and wire each toggle's listener,
 * before InitData opens the first question. Choices are stored in mDicAnswer by question index as
 * 1-based values. A first choice on a question moves to the next one, and a changed choice stays
 * put. Next on the last question hands the list and the answers to UI_TestResult. The Look button
 * shows or hides the correct key for the current question.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UI_Test : UILayer
{
    public Text mTextTitle;
    public Text mTextQuest;
    public Text mTextKey;
    public Text mTextBtnLook;
    public Text mTextBtnNext;

    public Button mBtnLook;
    public Button mBtnPre;
    public Button mBtnNext;

    /// <summary>
    /// Slots 0 to 4 match choices 1 to 5; the size 5 has to match the five Toggle_/lb_answer_
    /// assets.
    /// </summary>
    public Toggle[] mToggleAnswers = new Toggle[5];
    public Text[] mTextAnswers = new Text[5];

    public List<DB_Test> mQuestList;

    public int mCurIndex = 0;

    /// <summary>
    /// A question index with no key counts as unanswered. Values run from 1 to 5 and are used minus
    /// one as toggle slots.
    /// </summary>
    public Dictionary<int, int> mDicAnswer = new Dictionary<int, int>();

    public void InitData(List<DB_Test> list)
    {
        mQuestList = list;
        SetQuestIndex(0);
    }

    public void SetQuestIndex(int index)
    {
        // Indexes out of range are ignored. So Pre on question 0 does nothing, and the automatic
        // advance after answering the last question leaves it on screen.
        if (index < 0 || index >= mQuestList.Count)
            return;

        // On the first question Pre is hidden and Look and Next move to x = -100 and 100;
        // otherwise they sit at 0 and 160 beside Pre.
        if (index < 1)
        {
            mBtnPre.gameObject.SetActive(false);
            ((RectTransform)mBtnLook.transform).anchoredPosition = new Vector2(-100, -160);
            ((RectTransform)mBtnNext.transform).anchoredPosition = new Vector2(100, -160);
        }
        else
        {
            mBtnPre.gameObject.SetActive(true);
            ((RectTransform)mBtnLook.transform).anchoredPosition = new Vector2(0, -160);
            ((RectTransform)mBtnNext.transform).anchoredPosition = new Vector2(160, -160);
        }

        // On the last question the Next label switches to the text for key "124", matching the
        // submit path in OnButtonClick.
        if (index + 1 >= mQuestList.Count)
        {
            mTextBtnNext.text = DB_Text.GetText("124");
        }
        else
        {
            mTextBtnNext.text = DB_Text.GetText("123");
        }

        mCurIndex = index;


        // A zero-based index 2 of 10 questions shows "(3/10)".
        mTextTitle.text = string.Format("{0}({1}/{2})", DB_Text.GetText("119"), mCurIndex + 1, mQuestList.Count);

        DB_Test test = mQuestList[mCurIndex];

        mTextQuest.text = test.Quest;

        for(int i=0; i<mTextAnswers.Length; i++)
        {
            // Each question's Answers must have at least as many entries as there are answer
            // labels (five).
            mTextAnswers[i].text = string.Format("{0}", test.Answers[i]);
        }

        for(int i=0; i<mToggleAnswers.Length; i++)
        {
            // Setting isOn fires onValueChanged, but the listeners react only to true, so clearing
            // the toggles records nothing.
            mToggleAnswers[i].isOn = false;
        }

        if (mDicAnswer.ContainsKey(index))
        {
            // Restoring a saved choice fires its listener, which calls SetAnswer with the same
            // value. Because the key already exists, that only rewrites the value and does not
            // advance.
            mToggleAnswers[mDicAnswer[index] - 1].isOn = true;
        }

        mTextKey.gameObject.SetActive(false);

        // Every question opens with its key hidden and the Look label reset.
        ShowAnswer(false);
    }

    public void ShowAnswer(bool is_show)
    {
        if(is_show)
        {
            mTextKey.gameObject.SetActive(true);
            // Key is 1-based: a Key of 3 shows TestManager.Keys[2] after the prefix text for key
            // "120".
            mTextKey.text = string.Format("{0}{1}", DB_Text.GetText("120"), TestManager.Keys[mQuestList[mCurIndex].Key - 1]);

            mTextBtnLook.text = DB_Text.GetText("122");
        }
        else
        {
            mTextKey.gameObject.SetActive(false);

            mTextBtnLook.text = DB_Text.GetText("121");
        }
    }

    public void SetAnswer(int index)
    {
        // Changing an existing answer only overwrites it. A first answer is recorded, then the
        // quiz moves to the next question.
        if (mDicAnswer.ContainsKey(mCurIndex))
        {
            mDicAnswer[mCurIndex] = index;
        }
        else
        {
            mDicAnswer.Add(mCurIndex, index);
            SetQuestIndex(mCurIndex + 1);
        }
    }
    #region 通用接口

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
        UI.EnterUI<UI_TestMain>();
    }

    public void Submit()
    {
        Close();
        // The same answer dictionary this layer filled is passed on.
        UI.EnterUI<UI_TestResult>().InitData(mQuestList, mDicAnswer);
    }

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "btn_back":
                OnBack();
                break;
            case "btn_pre":
                SetQuestIndex(mCurIndex - 1);
                break;
            case "btn_next":
                // Next either moves forward or, on the last question, submits, which closes this
                // layer.
                if (mCurIndex + 1 < mQuestList.Count)
                {
                    SetQuestIndex(mCurIndex + 1);
                }
                else
                {
                    Submit();
                }
                break;
            case "btn_look":
                // The visibility of the key text is the only show/hide state, so Look flips on it.
                if (mTextKey.gameObject.activeSelf)
                    ShowAnswer(false);
                else
                    ShowAnswer(true);
                break;
        }
    }

    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "text_title":
                mTextTitle = obj.GetComponent<Text>();
                mTextTitle.text = string.Empty;
                break;
            case "text_quest":
                mTextQuest = obj.GetComponent<Text>();
                mTextQuest.text = string.Empty;
                break;
            case "Toggle_1":
                mToggleAnswers[0] = obj.GetComponent<Toggle>();
                // Only a switch to on is recorded, passing the 1-based choice number.
                mToggleAnswers[0].onValueChanged.AddListener(ison =>
                {
                    if (ison)
                        SetAnswer(1);
                });
                break;
            case "Toggle_2":
                mToggleAnswers[1] = obj.GetComponent<Toggle>();
                mToggleAnswers[1].onValueChanged.AddListener(ison =>
                {
                    if (ison)
                        SetAnswer(2);
                });
                break;
            case "Toggle_3":
                mToggleAnswers[2] = obj.GetComponent<Toggle>();
                mToggleAnswers[2].onValueChanged.AddListener(ison =>
                {
                    if (ison)
                        SetAnswer(3);
                });
                break;
            case "Toggle_4":
                mToggleAnswers[3] = obj.GetComponent<Toggle>();
                mToggleAnswers[3].onValueChanged.AddListener(ison =>
                {
                    if (ison)
                        SetAnswer(4);
                });
                break;
            case "Toggle_5":
                mToggleAnswers[4] = obj.GetComponent<Toggle>();
                mToggleAnswers[4].onValueChanged.AddListener(ison =>
                {
                    if (ison)
                        SetAnswer(5);
                });
                break;
            case "lb_answer_1":
                mTextAnswers[0] = obj.GetComponent<Text>();
                break;
            case "lb_answer_2":
                mTextAnswers[1] = obj.GetComponent<Text>();
                break;
            case "lb_answer_3":
                mTextAnswers[2] = obj.GetComponent<Text>();
                break;
            case "lb_answer_4":
                mTextAnswers[3] = obj.GetComponent<Text>();
                break;
            case "lb_answer_5":
                mTextAnswers[4] = obj.GetComponent<Text>();
                break;
            case "text_key":
                mTextKey = obj.GetComponent<Text>();
                mTextKey.text = string.Empty;
                break;
            case "text_btn_look":
                mTextBtnLook = obj.GetComponent<Text>();
                mTextBtnLook.text = string.Empty;
                break;
            case "text_btn_next":
                mTextBtnNext = obj.GetComponent<Text>();
                mTextBtnNext.text = string.Empty;
                break;
            case "btn_look":
                mBtnLook = obj.GetComponent<Button>();
                break;
            case "btn_pre":
                mBtnPre = obj.GetComponent<Button>();
                break;
            case "btn_next":
                mBtnNext = obj.GetComponent<Button>();
                break;
            case "text_btn_back":
                // The back and previous labels are set once here and never change.
                obj.GetComponent<Text>().text = DB_Text.GetText("132");
                break;
            case "text_btn_pre":
                obj.GetComponent<Text>().text = DB_Text.GetText("134");
                break;
        }
    }

    #endregion
}
