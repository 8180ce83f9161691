/*
 * Holds a studio's name with lists of games, tokens and game ids, and builds display-name arrays
 * from lists of studios. Both builders put "N/A" at index 0, so entry i+1 matches item i, and pad
 * each later entry with one more trailing space than the one before.
 */
#region

using System.Collections.Generic;

#endregion

public class Studio
{
    private string _studioName;
    private List<string> _games;
    private List<string> _tokens;
    private List<int> _gameids;

    public Studio(string studioName, List<string> games, List<string> tokens, List<int> gameIDs)
    {
        Name = studioName;
        Games = games;
        Tokens = tokens;
        GameIDs = gameIDs;
    }

    public string Name
    {
        get { return _studioName; }
        private set { _studioName = value; }
    }

    public List<string> Games
    {
        get { return _games; }
        private set { _games = value; }
    }

    public List<string> Tokens
    {
        get { return _tokens; }
        private set { _tokens = value; }
    }
    
    public List<int> GameIDs
    {
        get { return _gameids; }
        private set { _gameids = value; }
    }

    /// <summary>
    /// The padding keeps entries distinct even when names repeat: two studios named A give "N/A",
    /// "A", "A ". A null list gives just "N/A".
    /// </summary>
    public static string[] GetStudioNames(List<Studio> studio)
    {
        if (studio == null) return new[] { "N/A" };

        var list = new string[studio.Count + 1];
        list[0] = "N/A";
        var iterator = string.Empty;

        for (var i = 0; i < studio.Count; i++)
        {
            list[i + 1] = studio[i].Name + iterator;
            iterator += " ";
        }

        return list;
    }

    public static string[] GetGameNames(int id, List<Studio> studio)
    {
        // id indexes the list directly and must be in range; a null list, or a null game list for
        // that studio, yields only "N/A".
        if (studio == null || studio[id].Games == null) return new[] {"N/A"};

        var list = new string[studio[id].Games.Count + 1];

        list[0] = "N/A";
        var iterator = string.Empty;

        for (var i = 0; i < studio[id].Games.Count; i++)
        {
            list[i + 1] = studio[id].Games[i] + iterator;
            iterator += " ";
        }

        return list;
    }
}
