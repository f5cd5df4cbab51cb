/*
 * Converts values between CLR numeric types through Convert.ChangeType with invariant number
 * formatting. IsEquivalentTo compares numbers of different types by converting the other value to
 * the receiver's type code before calling Equals.
 */
using System;
using GarsaNo.Utilities;
using System.Diagnostics.CodeAnalysis;

namespace GarsaNo.Extensions.System 
{
    public static class ObjectExtensions
    {
		/// <summary>
		/// Maps a TypeCode to the matching ToNumeric call; codes outside the eleven numeric types
		/// return the value unchanged, so Equals then compares it as is.
		/// </summary>
		internal static object _TryGetEquivalentType(this object Value, TypeCode TypeCode)
			=> TypeCode switch
				{
					TypeCode.Int16    => Value.ToNumeric<Int16>(TypeCode),
					TypeCode.Int32    => Value.ToNumeric<Int32>(TypeCode),
					TypeCode.Int64    => Value.ToNumeric<Int64>(TypeCode),
					TypeCode.UInt16   => Value.ToNumeric<UInt16>(TypeCode),
					TypeCode.UInt32   => Value.ToNumeric<UInt32>(TypeCode),
					TypeCode.UInt64   => Value.ToNumeric<UInt64>(TypeCode),
					TypeCode.Single   => Value.ToNumeric<Single>(TypeCode),
					TypeCode.Double   => Value.ToNumeric<Double>(TypeCode),
					TypeCode.Decimal  => Value.ToNumeric<Decimal>(TypeCode),
					TypeCode.SByte    => Value.ToNumeric<SByte>(TypeCode),
					TypeCode.Byte     => Value.ToNumeric<Byte>(TypeCode),
					_ => Value,
				};

		/// <summary>
		/// For example, 5 against 5L converts 5L to Int32 and returns true, while 300 against a
		/// Byte receiver throws OverflowException from ChangeType.
		/// </summary>
		public static Boolean IsEquivalentTo<T>(this T This, Object Other)
			where T : struct, IComparable, IComparable<T>, IConvertible, IEquatable<T>, IFormattable
			=> This.Equals(Other._TryGetEquivalentType(This.GetTypeCode()));

		/// <summary>
		/// Converts any numeric CLR equivalent type to the provided numeric type.
		/// </summary>
		/// <param name="Value">An instance of any numeric type.</param>
		public static T ToNumeric<T>(this Object Value)
			where T : struct, IComparable, IComparable<T>, IConvertible, IEquatable<T>, IFormattable
			=> Value.ToNumeric<T>(Type.GetTypeCode(typeof(T)));

		/// <summary>
		/// ValueTypeCode must name T, or the unboxing cast throws InvalidCastException.
		/// </summary>
		public static T ToNumeric<T>(this Object Value, TypeCode ValueTypeCode)
			where T : struct, IComparable, IComparable<T>, IConvertible, IEquatable<T>, IFormattable
			=> (T)Convert.ChangeType(Value, ValueTypeCode, global::System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
	}
}
