// Stand-in for the anti-addiction SDK (AntiAddiction.StandAlone): not the SDK. It keeps the callback
// and nothing else.
using System;

namespace AntiAddiction.StandAlone
{
    public static class AntiAddiction
    {
        public static Action<int, string> Callback { get; private set; }

        public static void init(Action<int, string> callback)
        {
            Callback = callback;
        }

        public static void checkState()
        {
        }

        public static void onStop()
        {
        }

        public static void onResume()
        {
        }
    }
}
