/*
 * Fixes the type arguments of IRelativeSlice to int, IReadOnlyFile and byte, adding no members.
 */
using GarsaNo.ObjectModel.Memory.Interfaces;

namespace GarsaNo.IO.Interfaces
{
    public interface IFileSegment : IRelativeSlice<int, IReadOnlyFile, byte>
    {
    }
}
