/*
 * SQLite row placing a word on a board, with its coordinate sequence stored as a string.
 */
using SQLite;

namespace WordsGame.DataBase
{
    public class BoardWord
    {
        /// <summary>
        /// Auto-assigned on insert, so many rows may share a BoardId and WordId.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int BoardId { get; set; }
        public int WordId { get; set; }
        public string CoordSeq { get; set; }
    }
}
