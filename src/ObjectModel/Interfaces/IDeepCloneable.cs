/*
 * Types that can produce a deep clone of themselves, typed to the implementing type.
 */
namespace GarsaNo.ObjectModel.Interfaces
{
    public interface IDeepCloneable<out T> where T : IDeepCloneable<T>
    {   
        T DeepClone();
    }
}
