// Stand-in for the games and sign-in service (GooglePlayGames): the saved-state client contract
// that the game's own UnsupportedAppStateClient fulfils, its listener, and the argument check.
using System;

namespace GooglePlayGames.BasicApi
{
    /// <summary>Told of a loaded or updated state slot.</summary>
    public interface OnStateLoadedListener { }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface AppStateClient
    {
        void LoadState(int slot, BasicApi.OnStateLoadedListener listener);
        void UpdateState(int slot, byte[] data, BasicApi.OnStateLoadedListener listener);
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class Misc
    {
        public static T CheckNotNull<T>(T value) => value == null ? throw new ArgumentNullException() : value;
    }
}
