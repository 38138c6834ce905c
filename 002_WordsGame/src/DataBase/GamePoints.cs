/*
 * SQLite row holding point and prompt totals under an Id chosen by the caller.
 */
using SQLite;

namespace WordsGame.DataBase
{
    public class GamePoints
    {
        [PrimaryKey]
        public int Id { get; set; }
        public int Points { get; set; }
        public int Prompts { get; set; }
    }
}
