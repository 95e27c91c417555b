/*
 * Sorts a model's nodes into category lists and handles five category toggle buttons. Show fills
 * the xuewei, qiguan, guge and jirou lists from the given nodes by type, then builds the jingluo
 * list from the two-character prefixes of the XueWei IDs. A category counts as on when any of its
 * nodes is already shown. A button click flips that flag, queues show or hide events on
 * ui_model.mEventList for nodes whose state differs, and recolours the button text. ui_model is
 * set only by Show, so Show must run before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Item_ModelInfo_SelectFunc : UIItem
{

    public Text mTextJingLuo;
    public Text mTextXueWei;
    public Text mTextQiGuan;
    public Text mTextGuGe;
    public Text mTextJiRou;

    public UI_ModelInfo ui_model;

    public List<DB_Node> jingluo_list = new List<DB_Node>();
    public List<DB_Node> xuewei_list = new List<DB_Node>();
    public List<DB_Node> qiguan_list = new List<DB_Node>();
    public List<DB_Node> guge_list = new List<DB_Node>();
    public List<DB_Node> jirou_list = new List<DB_Node>();
    public bool mIsShowJingLuo;
    public bool mIsShowXueWei;
    public bool mIsShowQiGuan;
    public bool mIsShowGuGe;
    public bool mIsShowJiRou;

    /// <summary>
    /// Every call clears all five lists and flags first, so calling it again for another node set
    /// does not mix results.
    /// </summary>
    public void Show(UI_ModelInfo ui, List<DB_Node> list)
    {
        ui_model = ui;
        jingluo_list.Clear();
        xuewei_list.Clear();
        qiguan_list.Clear();
        guge_list.Clear();
        jirou_list.Clear();

        mIsShowJingLuo = false;
        mIsShowXueWei = false;
        mIsShowQiGuan = false;
        mIsShowGuGe = false;
        mIsShowJiRou = false;

        for (int i = 0; i < list.Count; ++i)
        {
            // Node types without a case here are skipped and land in no list; jingluo entries come
            // only from the prefix step below.
            switch (list[i].Type)
            {
                case NodeType.XueWei:
                    // One already shown node is enough to mark the whole category as on, even if
                    // its other nodes are hidden.
                    if (MainManager.IsShow(list[i].ID))
                    {
                        mIsShowXueWei = true;
                    }
                    xuewei_list.Add(list[i]);
                    break;
                case NodeType.QiGuan:
                    if (MainManager.IsShow(list[i].ID))
                    {
                        mIsShowQiGuan = true;
                    }
                    qiguan_list.Add(list[i]);
                    break;
                case NodeType.GuGe:
                    if (MainManager.IsShow(list[i].ID))
                    {
                        mIsShowGuGe = true;
                    }
                    guge_list.Add(list[i]);
                    break;
                case NodeType.JiRou:
                    if (MainManager.IsShow(list[i].ID))
                    {
                        mIsShowJiRou = true;
                    }
                    jirou_list.Add(list[i]);
                    break;
            }
        }

        // Duplicate prefixes are dropped. For example, XueWei IDs "1203" and "1207" give only
        // "12", which then adds two records: "12" and "12" + JingXueMaiSuffix. Each XueWei ID must
        // have at least two characters for Substring.
        List<string> list_jingluo_id = new List<string>();
        foreach (DB_Node db in xuewei_list)
        {
            if(!list_jingluo_id.Contains(db.ID.Substring(0, 2)))
            {
                list_jingluo_id.Add(db.ID.Substring(0, 2));
            }
        }

        foreach (string id in list_jingluo_id)
        {
            // Only the prefix ID is checked for the on state; the record with the suffix does not
            // affect mIsShowJingLuo.
            if (MainManager.IsShow(id))
            {
                mIsShowJingLuo = true;
            }
            jingluo_list.Add(Data.FindData<DB_Node>(id, true));
            jingluo_list.Add(Data.FindData<DB_Node>(id + GameConfig.JingXueMaiSuffix, true));
        }

        // Button colours are set to match the flags computed above before the panel becomes
        // visible.
        SetTextState(mTextJingLuo, mIsShowJingLuo);
        SetTextState(mTextXueWei, mIsShowXueWei);
        SetTextState(mTextQiGuan, mIsShowQiGuan);
        SetTextState(mTextGuGe, mIsShowGuGe);
        SetTextState(mTextJiRou, mIsShowJiRou);

        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shown categories get the blue colour and hidden ones get grey.
    /// </summary>
    public void SetTextState(Text text, bool is_show)
    {
        if (is_show)
        {
			text.color = new Color32(36, 150, 215, 255);
        }
        else
        {
			text.color = new Color32(112, 112, 112, 255);
        }
    }

    /// <summary>
    /// Queues an event only for nodes whose current state differs from is_show. Nodes that already
    /// match add nothing, so an empty or fully matching list queues no events.
    /// </summary>
    public void SetShow(List<DB_Node> list, bool is_show)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            if (is_show)
            {
                if (!MainManager.IsShow(list[i].ID))
                {
                    ui_model.mEventList.Add(new UI_ModelInfo.Event_NodeShow(true, list[i], false));
                }
            }
            else
            {
                if (MainManager.IsShow(list[i].ID))
                {
                    ui_model.mEventList.Add(new UI_ModelInfo.Event_NodeShow(false, list[i], false));
                }
            }
        }
    }

    #region UIItem

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "btn_jingluo":
                // The flag flips even if the list is empty, so the button colour can change with
                // no events queued.
                mIsShowJingLuo = !mIsShowJingLuo;
                SetShow(jingluo_list, mIsShowJingLuo);
                SetTextState(mTextJingLuo, mIsShowJingLuo);
                break;
            case "btn_xuewei":
                mIsShowXueWei = !mIsShowXueWei;
                SetShow(xuewei_list, mIsShowXueWei);
                SetTextState(mTextXueWei, mIsShowXueWei);
                break;
            case "btn_qiguan":
                mIsShowQiGuan = !mIsShowQiGuan;
                SetShow(qiguan_list, mIsShowQiGuan);
                SetTextState(mTextQiGuan, mIsShowQiGuan);
                // When this category is turned on, the mBarPiFu and mBarJiRou sliders are lowered
                // to PiFuShowQiGuanAlpha if they are above it. Values already at or below that
                // level are left as they are.
                if (mIsShowQiGuan)
                {
                    if (MainManager.mModeRole.m_pifu_alpha > GameConfig.PiFuShowQiGuanAlpha)
                    {
                        ui_model.mBarPiFu.value = GameConfig.PiFuShowQiGuanAlpha;
                    }
                    if (MainManager.mModeRole.m_jirou_alpha > GameConfig.PiFuShowQiGuanAlpha)
                    {
                        ui_model.mBarJiRou.value = GameConfig.PiFuShowQiGuanAlpha;
                    }
                }
                break;
            case "btn_guge":
                mIsShowGuGe = !mIsShowGuGe;
                SetShow(guge_list, mIsShowGuGe);
                SetTextState(mTextGuGe, mIsShowGuGe);
                if (mIsShowGuGe)
                {
                    if (MainManager.mModeRole.m_pifu_alpha > GameConfig.PiFuShowQiGuanAlpha)
                    {
                        ui_model.mBarPiFu.value = GameConfig.PiFuShowQiGuanAlpha;
                    }
                    if (MainManager.mModeRole.m_jirou_alpha > GameConfig.PiFuShowQiGuanAlpha)
                    {
                        ui_model.mBarJiRou.value = GameConfig.PiFuShowQiGuanAlpha;
                    }
                }
                break;
            case "btn_jirou":
                mIsShowJiRou = !mIsShowJiRou;
                SetShow(jirou_list, mIsShowJiRou);
                SetTextState(mTextJiRou, mIsShowJiRou);
                // Unlike the qiguan and guge cases, this case lowers only the mBarPiFu slider.
                if (mIsShowJiRou)
                {
                    if (MainManager.mModeRole.m_pifu_alpha > GameConfig.PiFuShowQiGuanAlpha)
                    {
                        ui_model.mBarPiFu.value = GameConfig.PiFuShowQiGuanAlpha;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Each label gets its text from DB_Text by a fixed key as soon as it is bound.
    /// </summary>
    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "text_btn_jingluo":
                mTextJingLuo = obj.GetComponent<Text>();
                mTextJingLuo.text = DB_Text.GetText("66");
                break;
            case "text_btn_xuewei":
                mTextXueWei = obj.GetComponent<Text>();
                mTextXueWei.text = DB_Text.GetText("20");
                break;
            case "text_btn_qiguan":
                mTextQiGuan = obj.GetComponent<Text>();
                mTextQiGuan.text = DB_Text.GetText("27");
                break;
            case "text_btn_guge":
                mTextGuGe = obj.GetComponent<Text>();
                mTextGuGe.text = DB_Text.GetText("78");
                break;
            case "text_btn_jirou":
                mTextJiRou = obj.GetComponent<Text>();
                mTextJiRou.text = DB_Text.GetText("77");
                break;
        }
    }
    #endregion
}
