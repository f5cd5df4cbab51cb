/*
 * An enumerable run of items whose content can also be read as a span.
 */
using System;
using System.Collections.Generic;

namespace GarsaNo.ObjectModel.Memory.Interfaces
{
    public interface ISlice<TContent> : IEnumerable<TContent>
    {   
        ReadOnlySpan<TContent> Content { get; }
    }
}
