/*
 * Copies a read-only collection into an array, writing items in enumeration order from Index
 * onward.
 */
using GarsaNo.Utilities;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace GarsaNo.Extensions.System.Collections.Generic
{

    public static class IReadOnlyCollectionExtensions
    {
        #region  HAS

        public static void CopyTo<T>(this  IReadOnlyCollection<T> This,  T[] Target, int Index = 0)
        {
            _=ThrowHelper.AssertArgumentNotNull(This,Source:"CopyTo");//throws ArgumentNullException
            _=ThrowHelper.AssertArgumentNotNull(Target,Source:"CopyTo");//throws ArgumentNullException
            
            // Count is checked against the room left after Index, for example 3 for a Target of
            // length 5 and Index 2, before anything is written.
            This.Count.CheckRangeThrow(Low:0,High:Target.Length - Index,Source:"CopyTo");//throws ArgumentOutOfRangeException
                   
            foreach ( T item in This)
            {
                Target[Index]=item;
                Index++;
            }

        }
        #endregion
    }
}
