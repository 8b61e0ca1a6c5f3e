// Stand-in for DevExpress.XtraPrinting (served by no registry): the bar code namespace, which
// the project's forms import without using any of its types; it holds the base of the bar code
// symbologies so that the namespace exists.
namespace DevExpress.XtraPrinting.BarCode
{
	public abstract class BarCodeGeneratorBase { }
}
