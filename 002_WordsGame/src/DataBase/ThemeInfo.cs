/*
 * SQLite row for a theme: its name, cost and opened flag, with ThemeId auto-assigned on insert.
 */
using SQLite;

namespace WordsGame.DataBase
{
    public class ThemeInfo
    {
        [PrimaryKey, AutoIncrement]
        public int ThemeId { get; set; }
        public string Name { get; set; }
        public int Cost { get; set; }
        public bool IsThemeOpened { get; set; }
    }
}
