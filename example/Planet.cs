/*
 * A named item identified by its index: ID returns Index, and comparison and equality use ID only,
 * ignoring Name.
 */
using GarsaNo.ObjectModel.Interfaces;

namespace GarsaNo.Example
{
    /// <summary>A small <see cref="IIndexed"/> item, as a caller of <see cref="Collections.IIndexedCollection{T}"/> writes it.</summary>
    public sealed class Planet : IIndexed
    {
        public Planet(uint Index, string Name) => (this.Index, this.Name) = (Index, Name);

        public uint Index { get; }

        public string Name { get; }

        public uint ID => Index;

        /// <summary>
        /// An object that is not an IDistinct&lt;uint&gt; casts to null, which compares as 1.
        /// </summary>
        public int CompareTo(object Other) => CompareTo(Other as IDistinct<uint>);

        public int CompareTo(IDistinct<uint> Other) => Other is null ? 1 : ID.CompareTo(Other.ID);

        public bool Equals(IDistinct<uint> Other) => Other != null && ID == Other.ID;
    }
}
