/*
 * Plain settings record with a database version number and an ads-disabled flag, without SQLite
 * attributes.
 */
namespace WordsGame.DataBase
{
    public class Settings
    {
        public int DbVersion { get; set; }
        public bool IsAdsDisabled { get; set; }
    }
}
