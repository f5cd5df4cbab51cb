/*
 * Checks TaskWaiter, which collects tasks given to Run or Add and blocks in Wait until they finish
 * or its cancellation fires, and the WaitAll extension on task arrays, with and without a token.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using GarsaNo.Concurrency;
using GarsaNo.Extensions.System.Threading.Tasks;

using Xunit;

namespace GarsaNo.Tests
{
    public class ConcurrencyTests
    {
        [Fact]
        public void TaskWaiterWaitsForAllAndCancels()
        {
            int Counted = 0;
            // Each task raises Counted through Interlocked because they run at the same time; 4
            // Run calls plus the added task give 5, and the delegate returning Task.CompletedTask
            // adds nothing.
            using (var Waiter = new TaskWaiter())
            {
                for (int i = 0; i < 4; i++)
                {
                    Waiter.Run(() => { Thread.Sleep(20); Interlocked.Increment(ref Counted); });
                }
                Waiter.Run(() => Task.CompletedTask);
                Waiter.Add(Task.Run(() => { Thread.Sleep(50); Interlocked.Increment(ref Counted); }));
                Waiter.Wait();
                Assert.Equal(5, Counted);
            }

            using (var Waiter = new TaskWaiter())
            {
                // CancelAfter fires long before the 5-second delay ends, so Wait throws; ThrowsAny
                // also accepts TaskCanceledException.
                Waiter.Add(Task.Delay(5000));
                Waiter.CancelAfter(100);
                Assert.ThrowsAny<OperationCanceledException>(() => Waiter.Wait());
            }

            var AsyncWaiter = new TaskWaiter();
            bool Done = false;
            // Wait covers the whole async body, not just its first await, so Done is set by the
            // time Wait returns.
            AsyncWaiter.Run(async () => { await Task.Delay(100); Done = true; });
            AsyncWaiter.Wait();
            Assert.True(Done);
            AsyncWaiter.Add(Task.Delay(50));
            // After Cancel, Run still returns without throwing, and Dispose must finish within 5
            // seconds rather than hang.
            AsyncWaiter.Cancel();
            AsyncWaiter.Run(() => { });
            Assert.True(Task.Run(AsyncWaiter.Dispose).Wait(5000));
        }

        [Fact]
        public void WaitAllWaitsForEveryTask()
        {
            Task[] Tasks = Enumerable.Range(0, 7).Select(i => Task.Run(() => Thread.Sleep(10 * i))).ToArray();
            Tasks.WaitAll();
            Assert.All(Tasks, Each => Assert.True(Each.IsCompleted));

            using var Source = new CancellationTokenSource();
            Tasks = Enumerable.Range(0, 7).Select(i => Task.Run(() => Thread.Sleep(10 * i))).ToArray();
            Tasks.WaitAll(Source.Token);
            Assert.All(Tasks, Each => Assert.True(Each.IsCompleted));

            ((Task[])null).WaitAll();

            // The array holds the same never-finishing task twice; WaitAll has to return without
            // throwing once the token cancels after 100 ms, or the wrapping task would fault or
            // miss the 5-second limit. SetResult at the end releases the pending task.
            var Never = new TaskCompletionSource<bool>();
            Source.CancelAfter(100);
            Assert.True(Task.Run(() => new[] { Never.Task, Never.Task }.WaitAll(Source.Token)).Wait(5000));
            Assert.True(Task.Run(() => new[] { Task.CompletedTask }.WaitAll()).Wait(5000));
            Never.SetResult(true);
        }
    }
}
