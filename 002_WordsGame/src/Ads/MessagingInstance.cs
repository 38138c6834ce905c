/*
 * Empty type used as the MessagingCenter sender type on which the ad managers' subscriptions are
 * keyed.
 */
using Xamarin.Forms;

namespace WordsGame.Ads
{
    public class MessagingInstance
    {
    }
}
