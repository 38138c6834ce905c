/*
 * Platform contract that returns the app's version name as a string.
 */
namespace WordsGame
{
    public interface IAppVersionGetter
    {
        string GetVersionName();
    }
}
