/*
 * Range checks for any IComparable<T> value, inclusive at both ends. An in-range value comes back
 * unchanged so calls can be chained, and an out-of-range value goes to ThrowHelper.Throw with the
 * caller's member name. The shorter overloads default the exception kind to ArgumentOutOfRange,
 * and the tuple overload checks both items.
 */
using System;
using GarsaNo.Utilities;
using GarsaNo.Utilities.Enums;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace GarsaNo.Extensions.System 
{

    public static class IComparableExtensions 
    {
		public static T CheckRangeThrow<T>(
			this T This, 
			T LowerBound, 
			T UpperBound, 
			ExceptionTypeTarget ExceptionType, 
			[CallerMemberName] String CallerMemberName = ""
		) where T : IComparable<T>
        {
			// Bounds are inclusive: for 1..10, both 1 and 10 pass while 0 and 11 fail.
			if (This.CompareTo(LowerBound) < 0 || This.CompareTo(UpperBound) > 0)
				return (T)ThrowHelper.Throw(ExceptionType, This, CallerMemberName);
			else
				return This;
		}

		public static T CheckRangeThrow<T>(
			this T This, 
			T Low, 
			T High, 
			[CallerMemberName] String Source = ""
		) where T : IComparable<T>
		{
			return This.CheckRangeThrow(Low, High, ExceptionTypeTarget.ArgumentOutOfRange, Source);
		}
        
		public static (T, T) CheckRangeThrow<T>(
			this (T, T) This, 
			T LowerBound, 
			T UpperBound, 
			[CallerMemberName] String CallerMemberName = ""
		) where T : IComparable<T>
        {
			_ = This.Item1.CheckRangeThrow(LowerBound, UpperBound, ExceptionTypeTarget.ArgumentOutOfRange, CallerMemberName);
			_ = This.Item2.CheckRangeThrow(LowerBound, UpperBound, ExceptionTypeTarget.ArgumentOutOfRange, CallerMemberName);
			return This;
		}
	}
}
