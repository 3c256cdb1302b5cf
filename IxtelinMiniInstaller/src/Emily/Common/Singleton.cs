/*
 * Gives one shared instance of T, built by its parameterless constructor on the first read of
 * Instance; Lazy makes that creation thread-safe by default.
 */
using System;

namespace Ixtelin.Emily.Common
{
    public static class Singleton<T> where T : new()
    {
        private static readonly Lazy<T> m_instance = new Lazy<T>(() => new T());

        public static T Instance
        {
            get { return m_instance.Value; }
        }
    }
}
