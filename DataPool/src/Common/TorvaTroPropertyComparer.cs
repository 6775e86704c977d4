/*
 * Treats two properties as equal whenever their PropertyId values match, ignoring every other
 * field of the type.
 */
using System;
using System.Collections.Generic;

namespace DataPool.Common
{
    public class TorvaTroPropertyComparer<Type> : System.Collections.Generic.IEqualityComparer<Type>
                    where Type : IRWorksProperty, new()
    {
        public bool Equals(Type x, Type y)
        {
            if (x.PropertyId == y.PropertyId)
            {
                return true;

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Every object hashes to 1, so hash-based collections put all items in one bucket and rely
        /// on Equals, which compares PropertyId only.
        /// </summary>
        public int GetHashCode(Type obj)
        {
            return 1;
        }
    }
}
