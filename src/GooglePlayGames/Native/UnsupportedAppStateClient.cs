/*
 * Implements AppStateClient by refusing every call: the constructor stores a message checked by
 * Misc.CheckNotNull, and LoadState and UpdateState throw NotImplementedException with it, never
 * invoking the listener.
 */
using System;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.Native
{
    internal class UnsupportedAppStateClient : AppStateClient
    {
        private readonly string mMessage;

        internal UnsupportedAppStateClient(string message)
        {
            mMessage = Misc.CheckNotNull(message);
        }

        public void LoadState(int slot, BasicApi.OnStateLoadedListener listener)
        {
            throw new NotImplementedException(mMessage);
        }

        public void UpdateState(int slot, byte[] data, BasicApi.OnStateLoadedListener listener)
        {
            throw new NotImplementedException(mMessage);
        }
    }
}
