/// <summary>
/// 界面文字
/// </summary>
public class DB_Text : DBBase
{
    public string Text;

    public static string GetText(string id)
    {
        // FindData logs an unknown ID, and the caller then gets an empty string.
        DB_Text db = Data.FindData<DB_Text>(id);
        return db == null ? string.Empty : db.Text;
    }
}
