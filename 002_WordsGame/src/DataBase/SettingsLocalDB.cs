/*
 * Plain record holding only a database version number, without SQLite attributes.
 */
namespace WordsGame.DataBase
{
    public class SettingsLocalDB
    {
        public int DbVersion { get; set; }
    }
}
