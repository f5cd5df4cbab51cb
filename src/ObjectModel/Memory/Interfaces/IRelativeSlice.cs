/*
 * A slice of content that also records its position, its length and the source it comes from.
 */
using System;

namespace GarsaNo.ObjectModel.Memory.Interfaces
{
    public interface IRelativeSlice<TSize, TSource, TContent> : ISlice<TContent>, ISectionMarker<TSize>
        where TSize : IComparable, IComparable<TSize>, IConvertible, IEquatable<TSize>, IFormattable
    {  
        TSource Source { get; }
    }
}
