// Stand-in for DevExpress.Utils.PointFloat (DevExpress is not served by any registry).
namespace DevExpress.Utils {
    public struct PointFloat {
        public PointFloat(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
    }
}
