/*
 * Event visibility states; values start at 1, so default 0 matches neither.
 */
namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2
    }
}
