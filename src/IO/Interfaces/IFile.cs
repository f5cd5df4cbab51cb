/*
 * A file that can also be appended to or written at an offset.
 */
using System;

namespace GarsaNo.IO.Interfaces
{
    public interface IFile : IReadOnlyFile, IFileInfo
    { 
        void Append(ReadOnlySpan<byte> Content);

        void Write(ReadOnlySpan<byte> Content, long Offset);
    }

}
