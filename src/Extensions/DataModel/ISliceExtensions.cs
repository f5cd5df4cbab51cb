/*
 * Extension methods for ISlice; only the Slice region has members, and both cut a read-only span
 * from the slice's Content.
 */
using GarsaNo.ObjectModel.Memory.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;

namespace GarsaNo.Extensions.DataModel
{
    public static class ISliceExtensions
    {

        
        #region  ANY
        #endregion

        #region  Is
        #endregion

        #region  Has
        #endregion

        #region  To
        #endregion

        #region Transform
        #endregion

        #region Concat
        #endregion

        #region  Add
        #endregion

        #region  Copy
        #endregion

        #region  Set
        #endregion

        #region  Replace
        #endregion

        #region  Index 
        #endregion

        #region  Lookup
        #endregion

        #region  Search
        #endregion

        #region Find
        #endregion

        #region  Count 
        #endregion

        #region  Slice
        
        /// <summary>
        /// A null slice gives an empty span instead of throwing. Otherwise Content's own Slice
        /// checks start and returns the items from start to the end.
        /// </summary>
        public static ReadOnlySpan<TContent> Slice<TContent> (this ISlice<TContent> This, int start)
        => This is null ? Array.Empty<TContent>() : This.Content.Slice(start);

        /// <summary>
        /// Same null rule as above; the span holds length items beginning at start.
        /// </summary>
        public static ReadOnlySpan<TContent> Slice<TContent>(this  ISlice<TContent>  This, int start, int length)
        => This is null ? Array.Empty<TContent>() : This.Content.Slice(start,length);

        #endregion
    }
}
