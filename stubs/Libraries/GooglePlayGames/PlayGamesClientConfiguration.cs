// Stands in for Google Play Games' PlayGamesClientConfiguration: the sign-in settings, built empty.
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Settings handed to PlayGamesPlatform.InitializeInstance; this stand-in holds none.
    /// </summary>
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
