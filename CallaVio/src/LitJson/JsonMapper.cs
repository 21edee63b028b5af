/*
 * Defines internal JSON mapping helpers: a context enum and reflected member metadata with a field
 * flag and a type.
 */
using System;
using System.Reflection;


namespace LitJson
{
    internal enum Condition {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }

    internal struct PropertyMetadata {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }
}
