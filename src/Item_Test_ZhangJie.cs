/*
 * A chapter entry. A click closes the chapter screen, stores today's day of the year under the
 * chapter's key, and opens UI_Test with up to 20 questions for that chapter.
 */
using UnityEngine;
using UnityEngine.UI;

//章节选择
public class Item_Test_ZhangJie : UIItem
{
    public Image mImgSelct;
    public Text mTextName;

    public UI_Test_ZhangJie ui_zhangjie;
    public DB_Test_ZhangJie db_zhangjie;

    public void InitData(UI_Test_ZhangJie ui, DB_Test_ZhangJie db)
    {
        ui_zhangjie = ui;
        db_zhangjie = db;
        mTextName.text = db.Name;
        // The mark shows only when the stored day of the year equals today's. The default of 0
        // never matches, because DayOfYear starts at 1.
        mImgSelct.gameObject.SetActive(PlayerPrefs.GetInt("zhangjie_" + db.ID, 0) == System.DateTime.Now.DayOfYear);
    }

    #region UIItem

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "item_btn_frame":
                ui_zhangjie.Close();
                PlayerPrefs.SetInt("zhangjie_" + db_zhangjie.ID, System.DateTime.Now.DayOfYear);
                UI.EnterUI<UI_Test>().InitData(TestManager.GetQuestByZhangJie(db_zhangjie.ID, 20));
                break;
        }
    }

    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "item_img_select": mImgSelct = obj.GetComponent<Image>(); break;
            case "item_text_name": mTextName = obj.GetComponent<Text>(); break;
        }
    }

    #endregion
}
