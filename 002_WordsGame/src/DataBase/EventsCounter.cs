/*
 * Row holding a running count for one event type; it declares no primary key.
 */
using SQLite;
using WordsGame.Game;

namespace WordsGame.DataBase
{
    public class EventsCounter
    {
        public WordsGame.Game.Constants.EventType EventType { get; set; }
        public int Counter { get; set; }
    }
}
