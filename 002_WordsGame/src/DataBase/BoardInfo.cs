/*
 * SQLite row for one board: its theme, grid size, prize and prize prompts, and opened and
 * completed flags.
 */
using SQLite;

namespace WordsGame.DataBase
{
    public class BoardInfo
    {
        /// <summary>
        /// BoardId is chosen by the caller, not auto-assigned on insert.
        /// </summary>
        [PrimaryKey] public int BoardId { get; set; }
        public int ThemeId { get; set; }
        public int Columns { get; set; }
        public int Rows { get; set; }

        public int Prize { get; set; }
        public int PrizePrompts { get; set; }

        public bool IsOpened { get; set; }
        public bool IsCompleted { get; set; }
    }
}
