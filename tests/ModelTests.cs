// The model screen, disease tree, model controls, details page, point-location test, screenshot and
// needle contacts, and the rules of what the model shows and picks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ModelTests : AppTest
{
    /// <summary>Signs in, buys the modules and opens the model screen (the try button when nothing is bought).</summary>
    void OpenModel(params string[] buys)
    {
        StartApp();
        SignIn();
        foreach (string b in buys) Buy(b);
        // With no purchases only btn_try exists, so the button depends on buys.Length. btn_nan
        // then picks the male model.
        Host.Execute(buys.Length == 0 ? "click btn_try" : "click btn_go");
        Host.Execute("click btn_nan");
        Opened<UI_ModelInfo>();
    }

    /// <summary>Waits for the screen and its first frame (OnEnter runs on Start).</summary>
    T Opened<T>() where T : UILayer
    {
        Until(() => Screen<T>() != null, typeof(T).Name);
        Host.Frame();
        // Returns the screen as it is after that first frame.
        return Screen<T>();
    }

    void Click(params string[] names)
    {
        // Sends one click command per name, in the order given.
        foreach (string n in names) Host.Execute("click " + n);
    }

    /// <summary>The show lines of a structure on the model.</summary>
    string[] Model(string id)
    {
        // Model lines are indented two spaces and start with the id and a space, so asking for LU1
        // never also matches LU10.
        return Shown().Split('\n').Where(l => l.StartsWith("  " + id + " ")).ToArray();
    }

    /// <summary>The screen position in a show line.</summary>
    static Vector2 At(string line)
    {
        // Takes the first "(x, y)" pair of integers, so "(568, 320)" gives (568, 320). A line
        // without such a pair makes int.Parse throw.
        Match m = Regex.Match(line, @"\((-?\d+), (-?\d+)\)");
        return new Vector2(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
    }

    /// <summary>Progress while the model loads; every category; show, hide, all points, long press; search.</summary>
    [Fact]
    public void ModelLoadsAndTheListShowsStructures()
    {
        StartApp();
        SignIn();
        Buy("img_xuewei_buy");
        Click("btn_go", "btn_nan");
        // Every poll records the loading percentage while UI_Loading shows a value ending in %.
        List<int> steps = new List<int>();
        Until(() =>
        {
            UI_Loading l = Screen<UI_Loading>();
            if (l != null && l.mTextLoading.text.EndsWith("%")) steps.Add(int.Parse(l.mTextLoading.text.TrimEnd('%')));
            return Screen<UI_ModelInfo>() != null;
        }, "the model");
        // The progress must take more than ten distinct values, never go down, and end at 100.
        Assert.True(steps.Distinct().Count() > 10);
        Assert.Equal(steps.OrderBy(s => s), steps);
        Assert.Equal(100, steps.Last());

        // Each category maps to the item expected at the top of its list.
        var first = new Dictionary<string, string>
        {
            ["疾病"] = "头面五官病证", ["经脉"] = "肺手太阴之脉(LU)", ["奇经八脉"] = "任脉", ["经穴"] = "手太阴肺经(LU)",
            ["经外奇穴"] = "头颈部奇穴", ["分部穴位"] = "头颈部", ["耳穴"] = "耳轮", ["骨骼"] = "颅骨", ["肌肉"] = "胸大肌", ["器官"] = "心",
        };
        foreach (var c in first)
        {
            Click(c.Key);
            Assert.Contains("text_list_path \"/" + c.Key + "\"", Shown());
            Assert.Contains("\"" + c.Value + "\"", Shown());
            Click("返回上一级");
            Assert.Contains("text_list_path \"/\"", Shown());
        }
        // A subcategory path shows only its last level, and back from it goes up to /分部穴位.
        Click("分部穴位", "胸腹部");
        Assert.Contains("text_list_path \"/胸腹部\"", Shown());
        Assert.Contains("\"中府(LU1)\"", Shown());
        Click("返回上一级");
        Assert.Contains("text_list_path \"/分部穴位\"", Shown());
        Click("返回上一级");

        // Selecting a channel draws two LU-jm lines and marks the item with img_select. Selecting
        // it again clears the model.
        Click("经脉", "肺手太阴之脉(LU)");
        Assert.Equal(2, Model("LU-jm").Length);
        Assert.Matches("肺手太阴之脉\\(LU\\)\"\\s+img_select", Shown());
        Click("肺手太阴之脉(LU)");
        Assert.Contains("model: nothing shown", Shown());

        Click("返回上一级", "经穴", "手太阴肺经(LU)", "全部穴位");
        // 全部穴位 shows all 22 LU points, and clicking it again hides them.
        Assert.Equal(22, Regex.Matches(Shown(), @"\n  LU\d+ ").Count);
        Click("全部穴位");
        Assert.Contains("model: nothing shown", Shown());

        // A 0.7 s hold on a list item zooms to field of view 1, centres the point within 5 px of
        // (568, 320), labels it and selects it. The extra 0.3 s lets the zoom settle.
        Host.Execute("hold 鱼际(LU10) 0.7");
        Host.Execute("wait 0.3");
        Assert.Equal(1f, Camera.main.fieldOfView);
        Assert.True(Vector2.Distance(At(Model("LU10")[0]), new Vector2(568, 320)) < 5);
        Assert.EndsWith("label", Model("LU10")[0]);
        Assert.Matches("鱼际\\(LU10\\)\"\\s+img_select", Shown());

        // Typing in the search box sets the path to the typed text.
        Host.Execute("type input_value 中府");
        Assert.Contains("text_list_path \"/中府\"", Shown());
        Click("中府(LU1)");
        Assert.Equal(2, Model("LU1").Length);
        // Searching the name of a disease sub-type lists its symptom 心悸.
        Host.Execute("type input_value 水气凌心");
        Assert.Contains("\"心悸\"", Shown());
        Click("btn_list_clear");
        Assert.Contains("text_list_path \"/\"", Shown());
        Assert.Contains("\"经脉\"", Shown());
    }

    /// <summary>The points that have needles in them, sorted.</summary>
    static string Needles()
    {
        // Lists the parent point of each needle in ordinal order, so CV14 sorts before CV9, and a
        // point holding two needles appears twice.
        return string.Join(" ", MainManager.mModeRole.GetComponentsInChildren<Zhen>().Select(z => z.transform.parent.name).OrderBy(n => n, StringComparer.Ordinal));
    }

    /// <summary>Regions, diseases, sub-types and symptoms; a treatment's needles, labels and panel.</summary>
    [Fact]
    public void ATreatmentInsertsNeedlesAtItsPointsAndShowsItsPanel()
    {
        OpenModel("img_xuewei_buy", "img_zhenjiu_buy");
        Click("疾病", "心肺病证");
        Assert.Contains("text_list_path \"/心肺病证\"", Shown());
        Assert.Contains("\"哮喘\"", Shown());
        // A symptom lists its types, and 水气凌心 appears only after 实证 is opened.
        Click("心悸");
        Assert.Contains("\"虚证\"", Shown());
        Assert.DoesNotContain("水气凌心", Shown());
        Click("实证");
        Assert.Contains("\"心脉瘀阻\"", Shown());
        // After 0.5 s every needle has reached local (0, 0, Zhen.InLen).
        Host.Execute("wait 0.5");
        Assert.Equal("CV14 CV17 CV9 HT7 HT7 PC4 PC4 PC6 PC6", Needles());
        Assert.All(MainManager.mZhenList, z => Assert.True(Vector3.Distance(z.transform.localPosition, new Vector3(0, 0, Zhen.InLen)) < 1e-3f));
        string s = Shown();
        Assert.Contains("\"膻中\"\n      img_item_zhen_bg\n      text_item_zhen_info \"平刺,0.3～0.5寸\"", s);
        Assert.Contains("item_zhen_info\n    text_item_name \"实证\"", s);
        // Shown writes a line break inside a text as a literal \n.
        Assert.Contains("【配穴】\\n水分、膻中\\n", s);

        // Choosing the sub-type drops CV17 (膻中) from the needles and colours the chosen item in
        // the path.
        Click("水气凌心");
        Host.Execute("wait 0.5");
        Assert.Contains("text_list_path \"/心肺病证/心悸/实证/<color=#f92422>水气凌心</color>\"", Shown());
        Assert.Equal("CV14 CV9 HT7 HT7 PC4 PC4 PC6 PC6", Needles());
        Assert.DoesNotContain("\"膻中\"", Shown());
        // Closing the panel and clicking the item again removes every needle and both panels.
        Click("item_btn_close", "水气凌心");
        Assert.Equal("", Needles());
        Assert.DoesNotContain("item_name_info", Shown());
        Assert.DoesNotContain("item_zhen_info", Shown());
    }

    /// <summary>Main.Screen writes 1.jpg; a needle's TestColl counts the point it is inserted into.</summary>
    [Fact]
    public void ScreenshotIsWrittenAndAnInsertedNeedleCountsItsPoint()
    {
        OpenModel("img_xuewei_buy", "img_zhenjiu_buy");
        // A temporary directory becomes the working directory so 1.jpg lands there. The finally
        // block restores the old directory and deletes the temporary one even if an assertion
        // fails.
        string cwd = Directory.GetCurrentDirectory(), dir = Directory.CreateTempSubdirectory().FullName;
        try
        {
            Directory.SetCurrentDirectory(dir);
            Host.Execute("send Main Screen");
            Assert.True(new FileInfo(Path.Combine(dir, "1.jpg")).Length > 0);
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(dir, true);
        }

        Host.Execute("type input_value 哮喘");
        // Two clicks on 哮喘 in the search results insert its ten needles.
        Click("哮喘", "哮喘");
        TestColl[] needles = MainManager.mZhenList.Select(z => z.GetComponent<TestColl>()).ToArray();
        Assert.Equal(10, needles.Length);
        // Before the needles move no count has been taken. After 0.5 s each needle has counted
        // exactly one point, carries an ss_zhen_ name, and IsStop is set.
        Assert.All(needles, n => Assert.Equal(0, n.count));
        Assert.False(TestColl.IsStop);
        Host.Execute("wait 0.5");
        Assert.All(needles, n => Assert.Equal(1, n.count));
        Assert.All(needles, n => Assert.StartsWith("ss_zhen_", n.name));
        Assert.True(TestColl.IsStop);
    }

    static NodeInfo Node(string id)
    {
        // GameObject.Find returns null for an unknown name, so a wrong id fails here.
        return GameObject.Find(id).GetComponent<NodeInfo>();
    }

    static Touch Finger(int id, float x, TouchPhase phase)
    {
        // Every finger sits at y 300, so only x, and with it the finger spacing, changes.
        return new Touch { fingerId = id, position = new Vector2(x, 300), phase = phase };
    }

    /// <summary>A box zooms to its height whichever way it is drawn.</summary>
    [Fact]
    public void BoxZoomsTheSameDrawnUpOrDown()
    {
        OpenModel("img_xuewei_buy");
        float[] fov = new float[2];
        for (int i = 0; i < 2; i++)
        {
            // Resetting before each box makes both boxes start from field of view 9.6.
            Click("btn_reset", "btn_func", "btn_select");
            Host.Execute(i == 0 ? "drag 350 600 700 400" : "drag 350 400 700 600");
            fov[i] = Camera.main.fieldOfView;
        }
        // A box 200 px tall gives 9.6 * 200 / 640 = 3.0, whichever corner it is drawn from.
        Assert.Equal(9.6f * 200 / 640, fov[0], 3);
        Assert.Equal(fov[0], fov[1]);
    }

    /// <summary>Box select, a tapped structure's buttons, channel jump, layers, turn, pan, zoom, pinch, reset, hide all, back.</summary>
    [Fact]
    public void StructuresAnswerTapsAndTheViewTurnsPansAndZooms()
    {
        OpenModel("img_xuewei_buy");
        Click("btn_func", "btn_select");
        // A small box around (517, 500) selects structures. btn_xuewei and btn_jingluo then show
        // the LU points, HT1 and the LU channel, and the view zooms to field of view 1.
        Host.Execute("drag 505 515 530 485");
        Assert.Contains("select_item", Shown());
        Click("btn_xuewei", "btn_jingluo");
        Assert.All(new[] { "LU1", "LU2", "HT1", "LU", "LU-jm" }, id => Assert.True(MainManager.IsShow(id)));
        Assert.Equal(1f, Camera.main.fieldOfView);
        Click("btn_reset");
        Assert.Equal(9.6f, Camera.main.fieldOfView);

        Host.Execute("tap LU1");
        // A tapped point gets node_btn. Hiding its name removes the label, and the button text
        // flips to 显示名称.
        Assert.Contains("node_btn [button]", Shown());
        Assert.Contains("text_node_show_name \"隐藏名称\"", Shown());
        Click("btn_node_show_name");
        Assert.DoesNotContain("label", Model("LU1")[0]);
        Host.Execute("tap LU1");
        Assert.Contains("text_node_show_name \"显示名称\"", Shown());
        Click("btn_node_biaochi");
        // btn_node_biaochi creates an object named biaoci.
        Assert.NotNull(GameObject.Find("biaoci"));
        Host.Execute("tap LU1");
        Click("btn_node_hide");
        Assert.EndsWith(" hidden", Model("LU1")[0]);
        Host.Execute("tap LU-jm");
        // A tapped channel gets node_select_btn instead of node_btn. btn_node_jingmai followed by
        // hide hides the whole LU channel.
        Assert.Contains("node_select_btn", Shown());
        Assert.DoesNotContain("node_btn", Shown());
        Click("btn_node_jingmai", "btn_node_hide");
        Assert.EndsWith(" hidden", Model("LU")[0]);

        Click("btn_setting");
        string[] layers = { "pifu model_main", "jirou jr_xiongdaji", "guge gg_xionggu", "neizang qg_xin" };
        // The four layer sliders are set to 0.5, 0.4, 0.3 and 0.2, and each named part's material
        // alpha must follow to three decimals.
        for (int i = 0; i < 4; i++) Host.Execute("set slider_" + layers[i].Split(' ')[0] + " " + (0.5f - i / 10f));
        for (int i = 0; i < 4; i++) Assert.Equal(0.5f - i / 10f, GameObject.Find(layers[i].Split(' ')[1]).GetComponent<Renderer>().material.color.a, 3);

        Vector2 before = At(Model("LU2")[0]);
        Host.Execute("drag 300 100 400 100");
        // A 100 px drag to the right turns the model 28.125°. Euler angles stay in 0 to 360, so
        // the result reads as 331.875.
        Assert.Equal(360 - 28.125f, MainManager.mModeRole.transform.localEulerAngles.y, 2);
        Assert.NotEqual(before, At(Model("LU2")[0]));
        // btn_rotate switches dragging to panning, and a (10, 100) drag moves LU2 by about that
        // many pixels.
        Click("btn_rotate");
        Assert.Contains("text_btn_rotate \"旋转\"", Shown());
        before = At(Model("LU2")[0]);
        Host.Execute("drag 300 100 310 200");
        Assert.True(Vector2.Distance(At(Model("LU2")[0]) - before, new Vector2(10, 100)) < 3);
        Host.Execute("wheel 1");
        // One wheel step lowers the field of view by 0.5, from 9.6 to 9.1.
        Assert.Equal(9.1f, Camera.main.fieldOfView, 3);
        // The fingers start 136 px apart and end 236 px apart, so the field of view becomes 9.1 *
        // 136 / 236 ≈ 5.244.
        Input.SetTouches(Finger(0, 500, TouchPhase.Began), Finger(1, 636, TouchPhase.Began));
        Host.Frame();
        Input.SetTouches(Finger(0, 450, TouchPhase.Moved), Finger(1, 686, TouchPhase.Moved));
        Host.Frame();
        Input.SetTouches(Finger(0, 450, TouchPhase.Ended), Finger(1, 686, TouchPhase.Ended));
        Host.Frame();
        Assert.Equal(9.1f * 136 / 236, Camera.main.fieldOfView, 3);

        Click("btn_reset");
        Assert.Equal(9.6f, Camera.main.fieldOfView);
        // Reset restores field of view 9.6 and puts LU2 back at (518, 505).
        Assert.Equal(new Vector2(518, 505), At(Model("LU2")[0]));
        Click("btn_hide_all_node");
        Assert.Contains("model: nothing shown", Shown());
        // Hide all clears the model and returns the skin alpha to 1.
        Assert.Equal(1f, GameObject.Find("model_main").GetComponent<Renderer>().material.color.a);
        Click("btn_back");
        Assert.NotNull(Screen<UI_Login>());
        Assert.Null(Screen<UI_ModelInfo>());
        // Back destroys the model and reopens the menu.
        Assert.True(MainManager.mModeRole == null);
    }

    /// <summary>The details button opens UI_NodeInfo with the point's (and a channel's) texts; close goes back.</summary>
    [Fact]
    public void DetailsPageShowsTheStructuresTexts()
    {
        OpenModel("img_xuewei_buy");
        Host.Execute("type input_value 中府");
        Click("中府(LU1)");
        Host.Execute("tap LU1");
        Click("btn_node_content_info");
        string s = Shown();
        // The point title is the id, name, pinyin and channel, with the channel in a smaller size.
        Assert.Contains("text_title \"LU1-中府(Zhongfu)<size=18>-手太阴肺经</size>\"", s);
        Assert.Contains("img_text_title \"特定穴\"\n        img_text_info \"肺之募穴；手、足太阴经交会穴\"", s);
        Assert.Contains("img_text_title \"定位\"\n        img_text_info \"在胸部，横平第1肋间隙，锁骨下窝外侧，前正中线旁开6寸。\"", s);
        Assert.Contains("img_text_title \"主治\"\n        img_text_info \"咳嗽、气喘、胸满痛；肩背痛。\"", s);
        // Sections the point has no text for, here 简便取穴, are not shown.
        Assert.DoesNotContain("简便取穴", s);
        // MouseManager is disabled while UI_NodeInfo is open and enabled again when it closes.
        Assert.False(MouseManager.Enabled);
        Click("btn_close");
        Assert.Null(Screen<UI_NodeInfo>());
        Assert.True(MouseManager.Enabled);

        Host.Execute("type input_value 肺手太阴之脉");
        Click("肺手太阴之脉(LU)");
        Host.Execute("tap LU-jm");
        Click("btn_node_content_info");
        s = Shown();
        // A channel title puts the pinyin on a second line.
        Assert.Contains("text_title \"肺手太阴之脉\\n(Shoutaiyin Feijing)\"", s);
        Assert.Contains("img_text_title \"循行分布\"\n        img_text_info \"起于中焦", s);
        Assert.Contains("img_text_title \"主治概要\"", s);
    }

    /// <summary>Box zoom drawn upward, lettered points, pick and unpick, submit, result, missed points on the model and their details.</summary>
    [Fact]
    public void PointTestPicksScoresAndShowsTheMissedPoints()
    {
        StartApp();
        SignIn();
        Buy("img_xuewei_buy");
        Buy("img_test_buy");
        Click("btn_test", "btn_dianxue");
        UI_TestXueWei ui = Opened<UI_TestXueWei>();
        Click("btn_func", "btn_select");
        // In the point test, a box drawn upward zooms the same as it does on the model screen.
        Host.Execute("drag 350 400 700 600");
        Assert.Equal(9.6f * 200 / 640, Camera.main.fieldOfView, 3);
        Click("btn_reset");
        Func<TestXueWeiInfo, List<DB_Node>> answers = t => t.db_xuewei.AnswerList1.Concat(t.db_xuewei.AnswerList2).ToList();
        while (!answers(ui.mXueWeiList[ui.mCurIndex]).All(d => MainManager.CheckNodeIsShow(Node(d.ID)))) Click("btn_next");
        int q = ui.mCurIndex;
        TestXueWeiInfo info = ui.mXueWeiList[q];
        string s = Shown();
        Assert.Contains("第" + (q + 1) + "/20题：" + info.db_xuewei.Question, s);
        for (int i = 0; i < info.mNodeList.Count; i++) Assert.Contains("ABCDEFGHI"[i] + " " + info.mNodeList[i].Name, s);
        Assert.All(info.mNodeList, d => Assert.True(MainManager.IsShow(d.ID)));

        // Tapping the key point highlights it, and tapping it again removes the highlight.
        Host.Execute("tap " + info.mKey.ID);
        Assert.True(Node(info.mKey.ID).IsHighLight);
        Host.Execute("tap " + info.mKey.ID);
        Assert.False(Node(info.mKey.ID).IsHighLight);
        foreach (DB_Node d in answers(info)) Host.Execute("tap " + d.ID);
        while (Screen<UI_TestXueWei>() != null) Click("btn_next");
        Until(() => Shown().Contains("text_result \"找对1题，找错19题\""), "the result");

        Click("btn_show_error", "btn_look");
        Assert.NotNull(Screen<UI_TestShowErrorXueWei>());
        Assert.False(Seen("btn_pre") || Seen("btn_next"));
        // The missed points are the distinct keys of the other questions, and mDicShow must hold
        // exactly those ids.
        List<DB_Node> missed = ui.mXueWeiList.Where(t => t != info).Select(t => t.mKey).Distinct().ToList();
        Assert.Equal(missed.Select(d => d.ID).OrderBy(x => x), MainManager.mDicShow.Keys.OrderBy(x => x));
        DB_Node look = missed.First(d => MainManager.CheckNodeIsShow(Node(d.ID)));
        // Tapping a shown missed point opens UI_NodeInfo, whose title holds "-name(pinyin)".
        Host.Execute("tap " + look.ID);
        Assert.Contains("-" + look.Name + "(" + look.PinYin + ")", Screen<UI_NodeInfo>().mTextName.text);
    }

    /// <summary>MainManager.CheckNodeIsShow: a point only while it faces the camera; muscles, bones, organs by the layer alphas.</summary>
    [Fact]
    public void NodeIsShownWhenFacingOrWhenItsLayerIsSeenThrough()
    {
        // With nothing bought, the model opens through the try button.
        OpenModel();
        Host.Execute("type input_value 中府");
        Click("中府(LU1)");
        Assert.True(MainManager.CheckNodeIsShow(Node("LU1")));
        // At 28.125° per 100 px, a 640 px drag turns the model 180°, so LU1 faces away, stops
        // counting as shown and loses its label.
        Host.Execute("drag 200 100 840 100");
        Assert.False(MainManager.CheckNodeIsShow(Node("LU1")));
        Assert.DoesNotContain("label", Model("LU1")[0]);

        Role role = MainManager.mModeRole;
        NodeInfo[] nodes = { Node("jr_xiongdaji"), Node("gg_xionggu"), Node("qg_xin") };
        // Each row sets skin, then muscle, then one value for both bones and organs, and lists
        // whether the chest muscle, sternum and heart count as shown.
        var cases = new (float pifu, float jirou, float rest, bool[] shown)[]
        {
            (1, 1, 1, new[] { false, false, false }),
            (0.6f, 1, 1, new[] { true, true, false }),
            (0.6f, 0.6f, 1, new[] { true, true, true }),
            (0.6f, 0.1f, 0.1f, new[] { false, false, false }),
        };
        foreach (var c in cases)
        {
            role.SetPifuAlpha(c.pifu);
            role.SetJirouAlpha(c.jirou);
            role.SetGugeAlpha(c.rest);
            role.SetNeiZangAlpha(c.rest);
            Assert.Equal(c.shown, nodes.Select(MainManager.CheckNodeIsShow));
        }
    }

    /// <summary>Tools.GetTouchGameObject: through skin and muscle faded to 0.6 or less the nearest part behind the skin, else the skin.</summary>
    [Fact]
    public void TouchReachesTheOrganBehindTheSkinOnlyWhenSkinAndMuscleAreFaded()
    {
        OpenModel("img_xuewei_buy", "img_jirou_buy");
        Host.Execute("type input_value 中府");
        Click("中府(LU1)");
        Vector3 heart = Node("qg_xin").GetScreenPos(), head = Node("gg_lugu").GetScreenPos(), lu1 = Node("LU1").GetScreenPos();
        // The heart is reached only when skin and muscle are both at 0.6. Either at 0.7 leaves the
        // skin hit, the skull's position hits the skin even when both are faded, and LU1 is hit
        // directly.
        var cases = new (float pifu, float jirou, Vector3 at, string hit)[]
        {
            (0.6f, 0.6f, heart, "qg_xin"),
            (0.7f, 0.6f, heart, "model_main"),
            (0.6f, 0.7f, heart, "model_main"),
            (0.6f, 0.6f, head, "model_main"),
            (0.6f, 0.6f, lu1, "LU1"),
        };
        foreach (var c in cases)
        {
            MainManager.mModeRole.SetPifuAlpha(c.pifu);
            MainManager.mModeRole.SetJirouAlpha(c.jirou);
            Assert.Equal(c.hit, Tools.GetTouchGameObject(c.at).name);
        }
        // With the last alphas still set and 胸骨 shown, the sternum is now hit at the heart's
        // position.
        Host.Execute("type input_value 胸骨");
        Click("胸骨");
        Assert.Equal("gg_xionggu", Tools.GetTouchGameObject(heart).name);
    }
}
