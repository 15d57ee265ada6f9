using System;
using System.Collections.ObjectModel;

namespace DaldaLia.Data
{
    /// <summary>
    /// The base of the product's collections that views watch.
    /// </summary>
    [Serializable]
    public class ObservableCollectionBase<T> : ObservableCollection<T>
    {
    }
}
