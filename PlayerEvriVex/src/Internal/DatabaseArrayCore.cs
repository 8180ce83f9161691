/*
 * Backs array values with int keys: the element list read from the channel fills the key map on
 * first access, and each path segment is parsed as an index.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
    class DatabaseArrayCore : IDatabaseObject<int>
    {
        List<Channel.ArrayProperty> properties;
        public DatabaseArrayCore(List<Channel.ArrayProperty> properties)
        {
			InObjectGraph = true;
            this.properties = properties;
        }

        public override void AddInitialValues(IDictionary<int, DbValue> dict)
        {
            if (properties != null)
            {
                foreach (Channel.ArrayProperty p in properties)
                {
                    dict[p.Index] = new DbValueBackedByDbValue(p.Value);
                }
            }
        }

        /// <summary>
        /// Any text that is not an int becomes key -1, so a lookup of "x" or "1.5" misses instead
        /// of throwing.
        /// </summary>
        public override int MakeKey(string value)
        {
            int intValue;
            if (!int.TryParse(value, out intValue))
            {
                return -1;
            }
            return intValue;

        }
    }
}
