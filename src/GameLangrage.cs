/*
 * Returns localized text by id from the second column of the Language table, which is loaded once.
 */
using System.Collections.Generic;

public class GameLangrage
{
    private static Dictionary<string, string[]> texts = Common.LoadTable("Language");

    public static string GetCharactor(string id)
    {
        return texts[id][1];
    }
}
