/*
 * Marks a section by a position and a length, both in a comparable, convertible, formattable type.
 */
using System;

namespace GarsaNo.ObjectModel.Memory.Interfaces
{
    public interface ISectionMarker<TPrecision> where TPrecision : IComparable, IComparable<TPrecision>, IConvertible, IEquatable<TPrecision>, IFormattable
    { 
        TPrecision Position { get; }
        
        TPrecision Length { get; }
    }
}
