/*
 * Read-only list of PointFloat values wrapping the given list, converted for the designer by
 * PointCollectionConverter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraDiagram.Native;
namespace DevExpress.XtraDiagram {
    [TypeConverter(typeof(PointCollectionConverter))]
    public class PointCollection : ReadOnlyCollection<PointFloat> {
        public PointCollection(IList<PointFloat> points): base(points) { }
    }
}
