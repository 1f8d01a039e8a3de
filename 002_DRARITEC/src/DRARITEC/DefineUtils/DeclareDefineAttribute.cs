/*
 * Attribute that lets a class declare one or more define symbols by name, each with an optional
 * description that defaults to an empty string.
 */
using System;

namespace DRARITEC.DefineUtils
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DeclareDefineAttribute: Attribute
    {
        public DeclareDefineAttribute(string define, string description = "")
        {
            Define = define;
            Description = description;
        }

        public string Define { get; private set; }
        public string Description { get; private set; }
    }
}
