/*
 * A file whose bytes can be read as a span or sliced into a segment by position and length.
 */
using System;

namespace GarsaNo.IO.Interfaces
{
    public interface IReadOnlyFile : IFileInfo
    { 
        ReadOnlySpan<byte> Content { get; }

        IFileSegment Slice(int Position, int Length);
    }
}
