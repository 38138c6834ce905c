/*
 * SQLite row for one word and the theme it belongs to, with WordId auto-assigned on insert.
 */
using SQLite;

namespace WordsGame.DataBase
{
    public class WordInfo
    {
        [PrimaryKey, AutoIncrement]
        public int WordId { get; set; }
        public string Word { get; set; }
        public int ThemeId { get; set; }
    }
}
