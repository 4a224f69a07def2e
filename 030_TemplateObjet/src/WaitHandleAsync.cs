/*
 * Lets code await a WaitHandle without blocking a thread. The wait is registered on the thread
 * pool, and it completes a TaskCompletionSource with true when the handle is signaled or false on
 * timeout. Cancelling the token cancels the task, so the await throws. The finally block always
 * unregisters both the pool wait and the token callback. The other two overloads convert a
 * TimeSpan or use an infinite timeout.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TemplateObjet
{
    public static class WaitHandleAsync
    {
        public static async Task<bool> WaitOneAsync(this WaitHandle handle, int millisecondsTimeout, CancellationToken cancellationToken)
        {
            RegisteredWaitHandle registeredHandle = null;
            CancellationTokenRegistration tokenRegistration = default(CancellationTokenRegistration);
            try
            {
                var tcs = new TaskCompletionSource<bool>();
                // executeOnlyOnce is true, so the callback runs at most once. Both callbacks use
                // TrySet, so the first of signal, timeout or cancellation decides the result, and
                // any later one is ignored.
                registeredHandle = ThreadPool.RegisterWaitForSingleObject(
                    handle,
                    (state, timedOut) => ((TaskCompletionSource<bool>)state).TrySetResult(!timedOut),
                    tcs,
                    millisecondsTimeout,
                    true);
                tokenRegistration = cancellationToken.Register(
                    state => ((TaskCompletionSource<bool>)state).TrySetCanceled(),
                    tcs);
                return await tcs.Task;
            }
            finally
            {
                if (registeredHandle != null)
                    registeredHandle.Unregister(null);
                tokenRegistration.Dispose();
            }
        }

        public static Task<bool> WaitOneAsync(this WaitHandle handle, TimeSpan timeout, CancellationToken cancellationToken)
        {
            // The milliseconds are truncated to an int; for example, 1.5 seconds becomes 1500.
            return handle.WaitOneAsync((int)timeout.TotalMilliseconds, cancellationToken);
        }

        public static Task<bool> WaitOneAsync(
        this WaitHandle handle,
        CancellationToken cancellationToken)
        {
            return handle.WaitOneAsync(Timeout.Infinite, cancellationToken);
        }

    }
}
