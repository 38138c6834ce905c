/*
 * SQLite row for one achievement: name, description, the event type it tracks, a target event
 * count and an unlocked flag.
 */
using SQLite;

namespace WordsGame.DataBase
{
    public class Achievement
    {
        /// <summary>
        /// Not auto-incremented, so each row needs a unique Id set before insert.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public WordsGame.Game.Constants.EventType EventType { get; set; }
        public int EventsAmountToUnlock { get; set; }
        public bool IsUnlocked { get; set; }
    }
}
