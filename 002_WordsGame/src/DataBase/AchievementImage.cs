/*
 * SQLite row linking an achievement Id to an image path; the primary key allows one image per
 * achievement.
 */
using SQLite;

namespace WordsGame.DataBase
{
    public class AchievementImage
    {
        [PrimaryKey]
        public int AchievementId { get; set; }

        public string ImagePath { get; set; }
    }
}
