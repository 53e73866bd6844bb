/*
 * Ordered list of conditions; GetValues copies it into a new array that later changes to the list
 * do not affect.
 */
using System;
using System.Collections.Generic;

namespace WELDEREX.Flow.Kernel
{
    [Serializable]
    public class ConditionCollection : System.Collections.ObjectModel.Collection<Condition>
    {
        public Condition[] GetValues()
        {
            Condition[] values = new Condition[Items.Count];
            Items.CopyTo(values, 0);
            return values;
        }
    }
}
