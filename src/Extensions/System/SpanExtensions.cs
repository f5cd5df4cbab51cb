/*
 * Span<T> versions of the read-only span helpers: a per-element action and a join of element texts
 * with an optional separator.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace GarsaNo.Extensions.System 
{
    public static class SpanExtensions
    {
        public static void ForEach<T>([NotNull] this in Span<T> This, [NotNull] Action<T> Action)
        {
			// Action is checked only for a non-default span, so a default span with a null action
			// returns silently.
			if (This != default(Span<T>))
			{
				GarsaNo.Utilities.ThrowHelper.AssertArgumentNotNull(Action);
				foreach (var Each in This)
					Action(Each);
			}
        }

		public static String SequenceToString<T>([NotNull] this in Span<T> This, String Separator = null)
		{ 
			String Result = null;
			// Only a default span gives null; an empty one gives an empty string.
			if ( This != default(Span<T>) )
			{
				var Buffer = new StringBuilder();
				if (Separator != null)
				{
					var Enumerator = This.GetEnumerator();
					if ( Enumerator.MoveNext() )
					{
						Buffer.Append( Enumerator.Current?.ToString() );
						while (Enumerator.MoveNext())
						{
							Buffer.Append(Separator);
							Buffer.Append(Enumerator.Current?.ToString());
						}
					}
				}
				else
					foreach (var Each in This)
						Buffer.Append(Each?.ToString());

				Result = Buffer.ToString();
			}
			return Result;
		}
	}
}
