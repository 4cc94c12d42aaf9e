/*
 * Helpers for lazily creating and disposing a field through a reference: Create builds an instance
 * only when the field is null, and Dispose releases it and resets it to default.
 */
using System;

namespace Helpers
{
    public static class Listener
    {
        public static void Create<T>(ref T listener) where T : new()
        {
            if (listener == null)
                listener = new T();
        }

        public static void Dispose<T>(ref T listener) where T : IDisposable
        {
            if (listener != null)
            {
                listener.Dispose();
            }

            listener = default;
        }
    }
}
