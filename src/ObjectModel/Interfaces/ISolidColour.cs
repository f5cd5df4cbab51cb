using System;

using GarsaNo.Compatibility;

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
