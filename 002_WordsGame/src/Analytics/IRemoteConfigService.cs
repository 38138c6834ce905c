using System.Threading.Tasks;

namespace WordsGame.Analytics
{
    /// <summary>
    /// Wrapper for Firebase Remote Config
    /// Manages logic related to specific app version number
    /// </summary>
    public interface IRemoteConfigService
    {
        /// <summary>
        /// Init and fetching are asynchronous, while the getters read synchronously by key.
        /// </summary>
        Task Init();

        Task FetchAndActivateAsync();

        bool GetBoolean(string key);

        long GetLong(string key);
    }
}
