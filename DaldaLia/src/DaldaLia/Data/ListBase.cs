using System;
using System.Collections.Generic;

namespace DaldaLia.Data
{
    /// <summary>
    /// The base of the product's typed lists; it serializes as a plain collection.
    /// </summary>
    [Serializable]
    public class ListBase<T> : List<T>
    {
    }
}
