/*
 * Base for view models that subscribe when their page appears and unsubscribe when it disappears.
 * The flag stops repeated appearances from subscribing twice, while OnDisappearing always calls
 * Unsubscribe.
 */
namespace WordsGame.Base
{
    public abstract class ViewModelBase
    {
        private bool _isSubscribed = false;
        public abstract void Subscribe();
        public abstract void Unsubscribe();
        public void OnAppearing()
        {
            if (!_isSubscribed)
            {
                Subscribe();
                _isSubscribed = true;
            }
        }

        public void OnDisappearing()
        {
            Unsubscribe();
            _isSubscribed = false;
        }
    }
}
