using System;
using System.Collections.Generic;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// One registry for each closed generic: a key names the factory that makes its object.
    /// </summary>
    /// <typeparam name="TBase">the type the factories return</typeparam>
    /// <typeparam name="TKey">the key a factory is registered under</typeparam>
    public class TypeDictionary<TBase, TKey>
    {
        private static readonly TypeDictionary<TBase, TKey> _instance = new TypeDictionary<TBase, TKey>();

        private readonly Dictionary<TKey, Func<TBase>> _factories = new Dictionary<TKey, Func<TBase>>();

        public static TypeDictionary<TBase, TKey> Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Registers a factory; false when the key is taken or either argument is missing.
        /// </summary>
        public bool Register(TKey key, Func<TBase> factory)
        {
            if (key == null || factory == null) return false;
            lock (_factories)
            {
                if (_factories.ContainsKey(key)) return false;
                _factories.Add(key, factory);
            }
            return true;
        }

        /// <summary>
        /// Calls the factory registered under the key on every call; the default when none is.
        /// </summary>
        public TBase Create(TKey key)
        {
            Func<TBase> factory;
            lock (_factories)
            {
                if (key == null || !_factories.TryGetValue(key, out factory)) return default(TBase);
            }
            return factory();
        }
    }
}
