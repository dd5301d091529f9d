/*
 * LitJson's delegate shapes for custom import, export and wrapper creation, each offered as a
 * typed public version and an untyped internal one. Also declares a record of a mapped member's
 * reflection info and the positions a JSON value can occupy.
 */
using System;
using System.Reflection;

namespace LitJson
{
  public delegate TValue ImporterFunc<TJson, TValue> (TJson input); 
  
  struct PropertyMetadata {
    public MemberInfo Info;
    public bool       IsField;
    public Type       Type;
  }

  
  internal delegate object ImporterFunc (object input);
  public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
  internal delegate void ExporterFunc (object obj, JsonWriter writer);
  public delegate IJsonWrapper WrapperFactory ();

  #region JsonMapper

  internal enum Condition {
      InArray,
      InObject,
      NotAProperty,
      Property,
      Value
  }

  #endregion

}
