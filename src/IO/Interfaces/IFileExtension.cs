/*
 * A file extension described by its name and a comparable version value.
 */
using System;

namespace GarsaNo.IO.Interfaces
{
    public interface IFileExtension<out T> where T : IComparable, IComparable<T>, IEquatable<T>
    { 
        string Name { get; }

        T Version { get; }
    }
}
