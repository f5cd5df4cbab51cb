/*
 * A colour given by red, green and blue values together with the scale they use.
 */
using System;

namespace GarsaNo.ObjectModel.Interfaces
{
    public interface ISolidColour : IEquatable<ISolidColour>
    {  
        IColourChannelScale Scale { get; }

        float Red { get; }
        
        float Green { get; }

        float Blue { get; }
    }
}
