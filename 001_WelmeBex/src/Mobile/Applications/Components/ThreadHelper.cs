/*
 * Runs delegates on the main thread through one shared NSObject. The plain Async methods queue
 * work with BeginInvokeOnMainThread and return at once. SyncExecute uses InvokeOnMainThread and
 * blocks the caller until the delegate has run. The LogError and DisplayError variants hand the
 * delegate to the InvokeOnMainThreadLogError and InvokeOnMainThreadDisplayError extensions.
 */
using Foundation;
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace WelmeBex.Mobile.Applications.Components
{
    internal static class ThreadHelper
    {
        /// <summary>
        /// Serves only as the target for main-thread dispatch, and holds no state of its own.
        /// </summary>
        private static NSObject dispatchObject = new NSObject();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AsyncExecute(Action del)
        {
            // del.Invoke is bound here on the calling thread, so a null del throws at once instead
            // of on the main thread.
            dispatchObject.BeginInvokeOnMainThread(del.Invoke);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AsyncExecuteLogError(Action del)
        {
            // Despite the name, this calls the same InvokeOnMainThreadLogError as
            // SyncExecuteLogError, so it waits exactly as that does.
            dispatchObject.InvokeOnMainThreadLogError(del.Invoke);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AsyncExecute(WaitCallback del, object argument)
        {
            // The argument is captured now and passed in when the delegate runs on the main
            // thread.
            dispatchObject.BeginInvokeOnMainThread(() => del.Invoke(argument));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AsyncExecuteLogError(Action<object> del, object argument)
        {
            dispatchObject.InvokeOnMainThreadLogError(() => del(argument));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AsyncExecuteLogError<T>(Action<T> del, T argument)
        {
            dispatchObject.InvokeOnMainThreadLogError(() => del(argument));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AsyncExecuteDisplayError(Action del)
        {
            dispatchObject.InvokeOnMainThreadDisplayError(del.Invoke);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SyncExecute(Action del)
        {
            // Blocks the calling thread until del has finished on the main thread.
            dispatchObject.InvokeOnMainThread(del);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SyncExecuteLogError(object nothing, Action del)
        {
            dispatchObject.InvokeOnMainThreadLogError(del);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SyncExecuteLogError(Action del)
        {
            SyncExecuteLogError(null, del);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SyncExecuteDisplayError(Action del)
        {
            dispatchObject.InvokeOnMainThreadDisplayError(del);
        }
    }
}
