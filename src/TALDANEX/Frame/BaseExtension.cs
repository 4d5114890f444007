/*
 * Lets an object answer a request for a type either with itself or with an extension object bound
 * to its class or to a base class. Bindings live in one static dictionary that all instances share
 * and that is guarded by a lock on itself. GetExtension also adds its elapsed milliseconds to a
 * static counter.
 */
using System;
using System.Collections.Generic;

namespace TALDANEX.Frame
{
    /// <summary>
    /// 可扩展对象的基类:GetExtension 返回对象自身实现的接口,或按类型绑定的扩展对象
    /// </summary>
    [Serializable]
    public class BaseExtension
    {
        /// <summary>
        /// GetExtension 累计所用的时间(毫秒)
        /// </summary>
        public static int GetExtensionTime = 0;

        /// <summary>
        /// 按类型绑定的静态扩展:所有者类型 -> (扩展类型 -> 扩展对象)
        /// </summary>
        private static Dictionary<Type, Dictionary<Type, object>> m_StaticExtensions = new Dictionary<Type, Dictionary<Type, object>>();

        public object GetExtension(Type type)
        {
            int t = System.Environment.TickCount;
            try
            {
                // The object itself wins over any binding when it already is of the requested
                // type.
                if (type.IsInstanceOfType(this))
                    return this;
                lock (m_StaticExtensions)
                {
                    // Walks from the runtime class up to object, so a binding on a subclass hides
                    // one on its base. The nested lock in GetStaticExtension does no harm because
                    // Monitor locks are reentrant.
                    for (Type owner = GetType(); owner != null; owner = owner.BaseType)
                    {
                        object ret = GetStaticExtension(owner, type);
                        if (ret != null)
                            return ret;
                    }
                }
                return null;
            }
            finally
            {
                // Runs on every return path, including the early return of this.
                GetExtensionTime += System.Environment.TickCount - t;
            }
        }

        /// <summary>
        /// 取得绑定到某一类型上的扩展对象
        /// </summary>
        public object GetStaticExtension(Type ownerType, Type extensionType)
        {
            Dictionary<Type, object> extensions;
            object ret = null;
            lock (m_StaticExtensions)
            {
                if (m_StaticExtensions.TryGetValue(ownerType, out extensions))
                    extensions.TryGetValue(extensionType, out ret);
            }
            return ret;
        }

        /// <summary>
        /// 把扩展对象绑定到某一类型上,该类型的所有对象都能取得它
        /// </summary>
        public void BindStaticExtension(Type ownerType, Type extensionType, object extension)
        {
            lock (m_StaticExtensions)
            {
                if (!m_StaticExtensions.ContainsKey(ownerType))
                    m_StaticExtensions.Add(ownerType, new Dictionary<Type, object>());
                // Binding the same pair again replaces the earlier extension.
                m_StaticExtensions[ownerType][extensionType] = extension;
            }
        }
    }
}
