// Stand-in for the games and sign-in service (GooglePlayGames): the platform the game activates at
// start. No service is reached; sign-in and the leaderboard go through the engine stand-in's Social.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Activate() => instance ??= new PlayGamesPlatform();
    }
}
