/*
 * An empty view-model class with no members, state or behaviour.
 */
namespace WordsGame
{
    public class FlyoutMenuPageViewModel
    {
    }
}
