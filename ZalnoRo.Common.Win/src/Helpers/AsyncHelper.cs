using System;
using System.Threading.Tasks;

namespace ZalnoRo.Common.Win.Helpers
{
    public static class AsyncHelper
    {
        /// <summary>
        /// Runs an async call to completion from synchronous code. The call runs on the thread
        /// pool, so its continuations do not wait for the blocked UI thread.
        /// </summary>
        public static void RunSync(Func<Task> func)
        {
            Task.Run(func).GetAwaiter().GetResult();
        }

        public static T RunSync<T>(Func<Task<T>> func)
        {
            return Task.Run(func).GetAwaiter().GetResult();
        }
    }
}
