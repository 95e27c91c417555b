/*
 * Declares the shared type vocabulary of the LitJson namespace. It holds delegates for custom
 * importers, exporters and wrapper factories. It also defines the token kinds a reader reports,
 * the value kinds a JSON node can hold, and the IJsonWrapper interface that lets a single node act
 * as a list, a dictionary or a scalar. Internal enums cover a context state, reflected member
 * metadata and grammar symbols for parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using LitJson;

namespace LitJson
{
    public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
    public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
    /// <summary>
    /// Non-generic internal forms work on plain object, so handlers registered for different types
    /// can be stored side by side.
    /// </summary>
    internal delegate void ExporterFunc (object obj, JsonWriter writer);
    internal delegate object ImporterFunc (object input);

    public delegate IJsonWrapper WrapperFactory ();

    public enum JsonToken
    {
        None,

        ObjectStart,
        PropertyName,
        ObjectEnd,

        ArrayStart,
        ArrayEnd,

        Int,
        Long,
        Double,
        String,

        Boolean,
        Null
    }

    public enum JsonType
    {
        None,

        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }

    public interface IJsonWrapper : IList, ICollection, IDictionary, IEnumerable, System.Collections.Specialized.IOrderedDictionary {

        bool IsArray { get; }
        bool IsBoolean { get; }
        bool IsDouble { get; }
        bool IsInt { get; }
        bool IsLong { get; }
        bool IsObject { get; }
        bool IsString { get; }

        bool GetBoolean ();
        double GetDouble ();
        int GetInt ();
        JsonType GetJsonType ();
        long GetLong ();
        string GetString ();

        void SetBoolean (bool val);
        void SetDouble (double val);
        void SetInt (int val);
        void SetJsonType (JsonType type);
        void SetLong (long val);
        void SetString (string val);

        string ToJson ();
        void ToJson (JsonWriter writer);
    }
}


namespace LitJson
{
    enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}



namespace LitJson
{
    struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }
}



namespace LitJson
{
    /// <summary>
    /// None equals UInt16.MaxValue + 1 = 65536, so Number is 65537 and Epsilon 65553. Every symbol
    /// lies above any 16-bit char code and cannot collide with a literal character in the same int
    /// space.
    /// </summary>
    enum ParserToken {
        None = System.UInt16.MaxValue + 1,
        Number,
        True,
        False,
        Null,
        CharSeq,
        Char,
        Text,
        Object,
        ObjectPrime,
        Pair,
        PairRest,
        Array,
        ArrayPrime,
        Value,
        ValueRest,
        String,
        End,
        Epsilon
    }
}
