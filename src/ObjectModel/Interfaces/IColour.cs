/*
 * A solid colour with an alpha value, equatable with both solid and alpha colours.
 */
using System;

namespace GarsaNo.ObjectModel.Interfaces
{
    public interface IColour : ISolidColour, IEquatable<ISolidColour>, IEquatable<IColour>
    {
        float Alpha { get; }
    }
}
