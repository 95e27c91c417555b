/*
 * Tests the quiz feature two ways: one test drives the running app through host commands (buying,
 * the chapter list, a practice round, the result and the wrong-answer list), and the others call
 * TestManager, TestXueWeiInfo, UI_TestResult, UI_Test and the Data tables directly. Tests that
 * read tables first load them with Data.InitData or ToSignIn, because the draws and lookups need
 * the loaded rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

public class QuizTests : AppTest
{
    /// <summary>The test menu, chapter list with today's mark, random practice, result, wrong answers.</summary>
    [Fact]
    public void QuizzesUnlockWhenBoughtThenPracticeScoresAndListsWrongAnswers()
    {
        StartApp();
        SignIn();
        Buy("img_xuewei_buy");
        Host.Execute("click btn_test");
        // Before the quiz purchase, the quiz button opens no UI_TestMain and shows text 17
        // instead.
        Assert.Null(Screen<UI_TestMain>());
        Assert.Contains(DB_Text.GetText("17"), Shown());
        Buy("img_test_buy");

        Host.Execute("click btn_test");
        Host.Execute("click btn_zhangjie");
        // No chapter carries the today mark before any chapter has been opened.
        Assert.DoesNotContain("item_img_select", Shown());
        Host.Execute("click 第一章 经络总论");
        Assert.Contains("答题(1/9)", Shown());
        Host.Execute("click btn_back");
        Host.Execute("click btn_zhangjie");
        string list = Shown();
        // After chapter one is opened, exactly one row is marked, and the mark sits right after
        // that chapter's title in the dump.
        Assert.Single(Regex.Matches(list, "item_img_select"));
        Assert.Matches("第一章 经络总论\"\\s+item_img_select", list);

        Host.Execute("click btn_back");
        Host.Execute("click btn_lianxi");
        List<DB_Test> quest = Screen<UI_Test>().mQuestList;
        // A practice round draws 20 questions with no repeats.
        Assert.Equal(20, quest.Distinct().Count());
        Assert.Contains("答题(1/20)", Shown());
        Assert.Contains(quest[0].Quest, Shown());
        // Key runs 1 to 5, so Key % 5 + 1 always picks another option: Key 5 gives 1 and Key 2
        // gives 3.
        int wrong = quest[0].Key % 5 + 1;
        Host.Execute("click Toggle_" + wrong);
        Assert.Contains("答题(2/20)", Shown());
        Host.Execute("click btn_pre");
        Assert.Contains("答题(1/20)", Shown());
        // Going back shows the earlier choice still switched on.
        Assert.Contains("Toggle_" + wrong + " [on]", Shown());
        Host.Execute("click btn_look");
        // The answer letter is "ABCDE"[Key - 1], so Key 3 shows C.
        Assert.Contains("正确答案：" + "ABCDE"[quest[0].Key - 1], Shown());
        Host.Execute("click btn_next");
        // These clicks answer questions 2 to 20 correctly; each answer moves on except the last,
        // so the counter ends at 20/20.
        for (int i = 1; i < 20; i++) Host.Execute("click Toggle_" + quest[i].Key);
        Assert.Contains("答题(20/20)", Shown());
        Host.Execute("click btn_next");

        // The result screen is polled for, not read at once after the click.
        Until(() => Shown().Contains("答对19题，答错1题"), "the result line");
        // 19 right out of 20 gives 95, which lights two stars and dims the third to alpha 0.45.
        Assert.Contains("text_score \"95\"", Shown());
        Assert.Equal(new[] { 1f, 1f, 0.45f }, Screen<UI_TestResult>().mImgStars.Select(i => i.color.a));
        Host.Execute("click btn_show_error");
        string errors = Shown();
        // Only the missed question is listed, numbered from 1 and shown with its correct answer
        // text.
        Assert.Contains("1." + quest[0].Quest, errors);
        Assert.Contains(quest[0].Answers[quest[0].Key - 1], errors);
        Assert.DoesNotContain("2." + quest[1].Quest, errors);
    }

    /// <summary>TestManager: a chapter draw is distinct and from that chapter; too few questions (chapter, all, points) gives all.</summary>
    [Fact]
    public async Task ChapterDrawsAreDistinctFromTheChapterAndAllWhenTooFew()
    {
        Data.InitData();
        List<DB_Test> eight = TestManager.GetQuestByZhangJie("1", 8);
        Assert.Equal(8, eight.Distinct().Count());
        Assert.All(eight, q => Assert.Equal("1", q.ZhanJie));

        // Chapter 2 has fewer than 20 questions, so the draw must return all of them in table
        // order; the five-second race fails the test if the draw never returns.
        Task<List<DB_Test>> draw = Task.Run(() => TestManager.GetQuestByZhangJie("2", 20));
        Assert.Same(draw, await Task.WhenAny(draw, Task.Delay(5000)));
        Assert.Equal(Data.GetData<DB_Test>().Where(q => q.ZhanJie == "2"), await draw);

        List<DB_Test> table = Data.GetData<DB_Test>();
        // Asking for one more than the table holds returns the whole table; both sides are sorted
        // by ID because the draw's order can differ.
        Task<List<DB_Test>> all = Task.Run(() => TestManager.GetQuest(table.Count + 1));
        Assert.Same(all, await Task.WhenAny(all, Task.Delay(5000)));
        Assert.Equal(table.OrderBy(q => q.ID), (await all).OrderBy(q => q.ID));
        List<DB_Test_XueWei> points = Data.GetData<DB_Test_XueWei>();
        Task<List<TestXueWeiInfo>> allPoints = Task.Run(() => TestManager.GetXueWeiQuest(points.Count + 1));
        Assert.Same(allPoints, await Task.WhenAny(allPoints, Task.Delay(5000)));
        Assert.Equal(points.OrderBy(q => q.ID), (await allPoints).Select(q => q.db_xuewei).OrderBy(q => q.ID));
    }

    /// <summary>TestXueWeiInfo.CheckAnswer: exactly the AnswerList1 and AnswerList2 points, in any order.</summary>
    [Fact]
    public void PointAnswerIsRightOnlyWithExactlyItsPoints()
    {
        Data.InitData();
        DB_Test_XueWei db = Data.FindData<DB_Test_XueWei>("24");
        TestXueWeiInfo info = new TestXueWeiInfo { db_xuewei = db };
        List<DB_Node> all = db.AnswerList1.Concat(db.AnswerList2).ToList();
        DB_Node other = Data.FindData<DB_Node>("LU1");

        // Reversed order still passes; the following cases lack AnswerList2, lack one point, add
        // an extra point, or swap one point for another.
        Assert.True(info.CheckAnswer(Enumerable.Reverse(all).ToList()));
        Assert.False(info.CheckAnswer(db.AnswerList1.ToList()));
        Assert.False(info.CheckAnswer(all.Skip(1).ToList()));
        Assert.False(info.CheckAnswer(all.Append(other).ToList()));
        Assert.False(info.CheckAnswer(all.Skip(1).Append(other).ToList()));
    }

    /// <summary>UI_TestResult: truncated percent (wrong and unanswered both count), stars, and the show-error button.</summary>
    [Fact]
    public void ResultScoresTruncatedPercentAndStars()
    {
        ToSignIn();
        List<DB_Test> table = Data.GetData<DB_Test>();
        // questions, right answers → score, stars
        foreach (int[] c in new[] { new[] { 1, 0, 0, 0 }, new[] { 100, 59, 59, 1 }, new[] { 5, 3, 60, 2 }, new[] { 3, 2, 66, 2 }, new[] { 100, 99, 99, 2 }, new[] { 2, 2, 100, 3 } })
        {
            // The modulo wraps around the table, so the 100-question cases work even with a
            // shorter table.
            List<DB_Test> quest = Enumerable.Range(0, c[0]).Select(i => table[i % table.Count]).ToList();
            Dictionary<int, int> answers = new Dictionary<int, int>();
            // The first c[1] answers are right; of the rest, even indexes get a wrong option and
            // odd ones stay unanswered, so both kinds count as wrong.
            for (int i = 0; i < c[0]; i++)
            {
                if (i < c[1]) answers[i] = quest[i].Key;
                else if (i % 2 == 0) answers[i] = quest[i].Key % 5 + 1;
            }
            UI_TestResult result = UI.EnterUI<UI_TestResult>();
            result.InitData(quest, answers);
            // The score is truncated: 2 of 3 gives 66, not 67, and 99 of 100 still gives only two
            // stars.
            Assert.Equal(c[2].ToString(), result.mTextScore.text);
            Assert.Equal(string.Format("答对{0}题，答错{1}题", c[1], c[0] - c[1]), result.mTextResult.text);
            Assert.Equal(c[3], result.mImgStars.Count(s => s.color.a == 1));
            // The show-error button appears only when the score is below 100.
            Assert.Equal(c[2] < 100, result.mBtnShowError.gameObject.activeSelf);
            result.Close();
        }
    }

    /// <summary>UI_Test: a changed answer stays put, the last answer does not move on, next on the last submits.</summary>
    [Fact]
    public void ChangedAndLastAnswersStayAndNextOnTheLastSubmits()
    {
        ToSignIn();
        List<DB_Test> quest = Data.GetData<DB_Test>().Take(3).ToList();
        UI_Test test = UI.EnterUI<UI_Test>();
        test.InitData(quest);
        // One frame lets the screen build before its dump is read.
        Host.Frame();
        Assert.DoesNotContain("btn_pre", Shown());
        // Toggle_1 moves on to question 2, then changing question 1's answer to Toggle_2 keeps the
        // counter at 1/3.
        Host.Execute("click Toggle_1");
        Host.Execute("click btn_pre");
        Host.Execute("click Toggle_2");
        Assert.Contains("答题(1/3)", Shown());
        Assert.Equal(2, test.mDicAnswer[0]);

        Host.Execute("click btn_next");
        // Question 2 was never answered, so no option is on.
        Assert.DoesNotContain("[on]", Shown());
        Host.Execute("click btn_next");
        Assert.Contains("交卷", Shown());
        // Clicking the same option twice on the last question leaves it on and stays at 3/3;
        // question 2 stays out of mDicAnswer.
        Host.Execute("click Toggle_3");
        Host.Execute("click Toggle_3");
        Assert.Contains("答题(3/3)", Shown());
        Assert.Contains("Toggle_3 [on]", Shown());
        Assert.Equal(new[] { 0, 2 }, test.mDicAnswer.Keys.OrderBy(k => k));

        Host.Execute("click btn_next");
        UI_TestResult result = Screen<UI_TestResult>();
        Assert.NotNull(result);
        // The right count comes from the rows' own keys, because the first three table rows are
        // not fixed here.
        int right = (quest[0].Key == 2 ? 1 : 0) + (quest[2].Key == 3 ? 1 : 0);
        Assert.Equal(string.Format("答对{0}题，答错{1}题", right, 3 - right), result.mTextResult.text);
    }

    /// <summary>Data links: disease children and main points, point-quiz answers, a missing id.</summary>
    [Fact]
    public void TablesLinkTheirRowsAndAMissingIdIsNull()
    {
        Data.InitData();
        // Disease 201's children come back in the order 202, 205.
        Assert.Equal(new[] { "202", "205" }, Data.FindData<DB_JiBing>("201").ChildList.Select(d => d.ID));
        DB_JiBing yanhou = Data.FindData<DB_JiBing>("101");
        Assert.Equal(new[] { "LU11", "LI4", "LU5" }, yanhou.ZhuXueList.Select(r => r.XueWeiNo));
        Assert.Equal("少商、合谷、尺泽", yanhou.ZhuXueStr);

        DB_Test_XueWei xuewei = Data.FindData<DB_Test_XueWei>("24");
        Assert.Equal(new[] { "PC6", "PC4", "HT7" }, xuewei.AnswerList1.Select(n => n.ID));
        Assert.Equal(new[] { "CV14" }, xuewei.AnswerList2.Select(n => n.ID));
        Assert.Equal("内关、郄门、神门、巨阙", xuewei.AnswerStr);
        // An unknown id gives null rather than throwing.
        Assert.Null(Data.FindData<DB_Node>("no-such-point"));
    }
}
