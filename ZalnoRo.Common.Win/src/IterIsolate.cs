using System.Collections;
using System.Collections.Generic;

namespace ZalnoRo.Common.Win
{
    /// <summary>
    /// Enumerates a snapshot of a collection, so the loop body may add to or remove from the
    /// collection itself (e.g. moving objects between associations).
    /// </summary>
    public class IterIsolate : IEnumerable
    {
        readonly List<object> items = new List<object>();

        public IterIsolate(IEnumerable source)
        {
            foreach (var item in source)
                items.Add(item);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
