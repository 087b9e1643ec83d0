/*
 * Exposes the names of the array and count fields, plus setters that store their values.
 */
using System;

namespace RESTClient
{
    public interface INestedResults<T>
    {
        string GetArrayField();
        string GetCountField();
        void SetArray(T[] array);
        void SetCount(UInt32 count);
    }
}
