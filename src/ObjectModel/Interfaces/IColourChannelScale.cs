/*
 * Minimum and maximum values of a scale, equatable with other scales.
 */
using System;

namespace GarsaNo.ObjectModel.Interfaces
{
    public interface IColourChannelScale : IEquatable<IColourChannelScale>
    {   
        float Min { get; }

        float Max { get; }
    }
}
