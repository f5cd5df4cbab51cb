/*
 * Objects that carry a comparable, equatable ID and are themselves comparable; IIndexed uses a
 * uint ID and adds an unsigned Index.
 */
using System;

namespace GarsaNo.ObjectModel.Interfaces
{
    public interface IDistinct<T> : IComparable, IComparable<IDistinct<T>>, IEquatable<IDistinct<T>>
        where T : IComparable, IComparable<T>, IEquatable<T>
    {  
        T ID { get; }
    }

    public interface IIndexed : IDistinct<uint>
    {
        uint Index { get; }
    }
}
