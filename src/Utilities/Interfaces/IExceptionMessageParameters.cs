/*
 * Exposes an exception message template together with a target string, both read-only.
 */
using GarsaNo.Utilities.Enums;

namespace GarsaNo.Utilities.Interfaces
{
    public interface IExceptionMessageParameters
    {
        ExceptionMessageTemplate Template { get; }

        string Target { get; }
    }
}
