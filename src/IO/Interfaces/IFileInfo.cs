/*
 * Basic facts about a file: its extension, its size and its name.
 */
namespace GarsaNo.IO.Interfaces
{
    public interface IFileInfo
    { 
        IFileExtension<string> Extension { get; }

        ulong Size { get; }

        string Name { get; }
    }
}
