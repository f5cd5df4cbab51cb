/*
 * Returns the DescriptionAttribute text of an enum value's member, found by the name its ToString
 * gives, or an empty string when no member or attribute matches.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace GarsaNo.Extensions.System
{
    public static class EnumExtensions
    {
        public static string GetDescription<T>(this T This) where T : Enum
        {
            // Combined flags or undefined values match no member name, so they return empty.
            MemberInfo[] MemberInfo = This.GetType().GetMember(This.ToString());
            if ((MemberInfo != null) && (MemberInfo.Length > 0))
            {
                object[] Attributes = MemberInfo[0]
                    .GetCustomAttributes(typeof(DescriptionAttribute), false);
                if ((Attributes != null) && (Attributes.Length > 0))
                    return ((DescriptionAttribute)Attributes[0]).Description;
            }
            return string.Empty;
        }
    }
}
