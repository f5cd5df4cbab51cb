/*
 * Lets an IExceptionMessageParameters instance produce its message text by forwarding to
 * ThrowHelper.GetMessage.
 */
using GarsaNo.Utilities;
using GarsaNo.Utilities.Interfaces;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace GarsaNo.Extensions.Utilities
{
    public static class IExceptionMessageParametersExtensions
    {
        public static string GetMessage(this IExceptionMessageParameters This) => ThrowHelper.GetMessage(This);
    }
}
