/*
 * Marks a member as used although nothing references it directly.
 */
using System;

namespace SylaTor.Annotations
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
