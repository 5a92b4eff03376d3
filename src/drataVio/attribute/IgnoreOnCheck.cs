/*
 * Data-free marker attribute that may appear at most once on a field.
 */
using System;

namespace drataVio.attribute
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class IgnoreOnCheck : Attribute { }
}
