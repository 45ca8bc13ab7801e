using System;
using System.Threading.Tasks;

namespace Engine
{
    public static class AsyncHelper
    {
        /// <summary>
        /// Runs the task on the thread pool and waits for its result, so a caller on the game
        /// thread cannot deadlock on its own context.
        /// </summary>
        public static T RunSync<T>(Func<Task<T>> func)
        {
            return Task.Run(func).GetAwaiter().GetResult();
        }
    }
}
