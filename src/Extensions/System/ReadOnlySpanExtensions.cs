/*
 * Runs an action over each element of a read-only span, and joins the elements' ToString texts
 * with an optional separator between them; null elements add no text.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace GarsaNo.Extensions.System 
{
    public static class ReadOnlySpanExtensions
    {
        public static void ForEach<T>([NotNull] this in ReadOnlySpan<T> This, [NotNull] Action<T> Action)
        {
            GarsaNo.Utilities.ThrowHelper.AssertArgumentNotNull(Action);
            if (This != default(ReadOnlySpan<T>))
				foreach (var Each in This)
					Action(Each);
        }

		public static String SequenceToString<T>([NotNull] this in ReadOnlySpan<T> This, String Separator = null)
		{
			String Result = null;
			// A default span gives null. With a separator, an empty non-default span also gives
			// null because no builder is made; without a separator it gives an empty string.
			if ( This != default(ReadOnlySpan<T>) )
			{
				StringBuilder Buffer = null;

				if (Separator != null)
				{
					var Enumerator = This.GetEnumerator();
					if ( Enumerator.MoveNext() )
					{
						Buffer = new StringBuilder();
						Buffer.Append( Enumerator.Current?.ToString() );
						while (Enumerator.MoveNext())
						{
							Buffer.Append(Separator);
							Buffer.Append(Enumerator.Current?.ToString());
						}
					}
				}
				else
				{
					Buffer = new StringBuilder();
					foreach (var Each in This)
						Buffer.Append(Each?.ToString());
				}

				Result = Buffer?.ToString();
			}
			return Result;
		}
	}
}
