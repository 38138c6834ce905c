/*
 * SQLite row storing, per board and word, an exposed symbol count, keyed by an auto-assigned Id.
 */
using SQLite;

namespace WordsGame.DataBase
{
    public class ExposedPrompt
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int BoardId { get; set; }
        public int WordId { get; set; }
        public int SymbolsAmount { get; set; }
    }
}
