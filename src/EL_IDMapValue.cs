/*
 * Declares a generic interface whose implementers return an ID of a comparable type.
 */
using System;

public interface EL_IDMapValue<T_ID> where T_ID:IComparable {
    T_ID GetID();
}
