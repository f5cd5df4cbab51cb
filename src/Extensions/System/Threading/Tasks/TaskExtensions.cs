/*
 * Waits on a sequence of tasks in batches the size of the processor count. WaitAll takes an
 * enumerator and hands a buffer from MicrosoftMemory.RentBuffer to _WaitAll. _WaitAll fills the
 * buffer from the enumerator and waits on that batch with Parallel.ForEach, repeating until the
 * sequence ends. An optional cancellation token stops both filling and waiting, and a null or
 * empty sequence returns at once.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GarsaNo.Utilities;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace GarsaNo.Extensions.System.Threading.Tasks 
{    
    /// <summary>
    /// This class provides extension methods for helping with multi-threaded tasks.
    /// </summary>
    public static class TaskExtensions
    {
        private readonly static UInt32 _BufferSize = (UInt32)Environment.ProcessorCount;

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static void _WaitAll<T>(this IEnumerator<T> Enumerator, Task[] TaskBuffer, CancellationToken? CancellationToken = null) 
			where T : Task
		{
			var HasCancellationTokenValue = CancellationToken.HasValue;
			Boolean _IsCancelled() => HasCancellationTokenValue && CancellationToken.Value.IsCancellationRequested;
			Action<Task, ParallelLoopState> ParallelTaskWaitDirector = (Task, LoopSate) =>
			{
				// Break stops later iterations from starting, but this task's wait still runs;
				// Wait with a cancelled token then throws OperationCanceledException, which also
				// breaks.
				if (_IsCancelled()) LoopSate.Break();
				if (Task != null && !Task.IsCompleted && !Task.IsCanceled && !Task.IsFaulted)
					try { Task.Wait(CancellationToken.GetValueOrDefault()); }
					catch (OperationCanceledException) { LoopSate.Break(); }
			};
			var EnumerationIsIncomplete = true;
			while (EnumerationIsIncomplete)
			{
				for (UInt32 b = 0; EnumerationIsIncomplete && b < _BufferSize; ++b)
				{
					// Current is read before MoveNext, so the caller must already have called
					// MoveNext once, as WaitAll does.
					TaskBuffer[b] = Enumerator.Current;
					EnumerationIsIncomplete = Enumerator.MoveNext() && !_IsCancelled();
				}
				if (!_IsCancelled())
					Parallel.ForEach(TaskBuffer, ParallelTaskWaitDirector);
			}
		}

		public static void WaitAll<T>(this IEnumerable<T> This)
			where T : Task
		{
			if (This == null)
				return;
			var Enumerator = This.GetEnumerator();
			if (Enumerator.MoveNext())
				MicrosoftMemory.RentBuffer<Task>(_BufferSize, Buffer => Enumerator._WaitAll(Buffer), true);
		}

		public static void WaitAll<T>(this IEnumerable<T> This, CancellationToken cancellationToken)
			where T : Task
		{
			if (This == null)
				return;
			var Enumerator = This.GetEnumerator();
			if (Enumerator.MoveNext())
				MicrosoftMemory.RentBuffer<Task>(_BufferSize, Buffer => Enumerator._WaitAll(Buffer, cancellationToken), true);
		}
	}
}
