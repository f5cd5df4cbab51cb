/*
 * Pairs a message template with a target string, both fixed at construction and read through
 * IExceptionMessageParameters.
 */
using GarsaNo.Utilities.Enums;
using GarsaNo.Utilities.Interfaces;

namespace GarsaNo.Utilities
{
    public sealed class ExceptionMessageParameters : IExceptionMessageParameters
    {
        #region .ctors

        /// <summary>
        /// Neither argument is checked, so a null Target is kept as given.
        /// </summary>
        public ExceptionMessageParameters(ExceptionMessageTemplate Template, string Target)
        {
            this.Template = Template;
            this.Target = Target;
        }

        #endregion .ctors

        #region IExceptionMessageParameters

        public ExceptionMessageTemplate Template { get; }

        public string Target { get; }

        #endregion IExceptionMessageParameters
    }
}
