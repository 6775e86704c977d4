/*
 * Declares the contracts the data records share: an int id with a Clone returning the same
 * contract, lock and visibility flags, a name, and get and set access to a list of int ids.
 */
using System.Collections.Generic;

namespace DataPool.Common
{
    public interface IRWorksProperty
    {
        int PropertyId { get; set; }

        /// <summary>
        /// Each implementation shown builds a new instance and copies its fields, and callers cast
        /// the result back with as.
        /// </summary>
        IRWorksProperty Clone();
    }

    /// <summary>
    /// 可见属性
    /// </summary>
    public interface IVisible
    {
        bool IsLocked { get; set; }

        bool IsVisible { get; set; }
    }

    /// <summary>
    /// 可命名属性
    /// </summary>
    public interface IName
    {
        string Name { get; set; }
    }



    /// <summary>
    /// 是一组（一个，或多个)具体对象的id。通过这个列表可以找到具体要处理的对象。
    /// </summary>
    public interface IConcreteObjectList
    {
        List<int> GetConcreteObjectList();

        void SetConcreteObjectList(List<int> list);
    }
}
