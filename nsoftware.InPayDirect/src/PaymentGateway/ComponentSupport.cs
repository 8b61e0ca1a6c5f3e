using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace PaymentGateway {
	/// <summary>
	/// Marks a component whose engine settings are read and written through Config strings.
	/// </summary>
	internal interface IConfigurable {
	}

	/// <summary>
	/// A value object that tells the designer which of its properties describe it and whether it
	/// holds anything worth serializing.
	/// </summary>
	internal interface IDescriptiveProps {
		string[] GetDescriptiveProps();
		bool GetShouldSerialize();
	}

	/// <summary>
	/// Turns an engine object held by a list into its public wrapper.
	/// </summary>
	internal delegate object WrapDelegate(object o);

	/// <summary>
	/// Walks a list of engine objects and hands out each one wrapped, at the moment it is read.
	/// </summary>
	internal sealed class WrappingEnumerator : IEnumerator {
		private IEnumerator inner;
		private WrapDelegate wrap;

		public WrappingEnumerator(IEnumerator inner, WrapDelegate wrap) {
			this.inner = inner;
			this.wrap = wrap;
		}

		public object Current {
			get {
				object o = inner.Current;
				return o == null ? null : wrap(o);
			}
		}

		public bool MoveNext() {
			return inner.MoveNext();
		}

		public void Reset() {
			inner.Reset();
		}
	}

	/// <summary>
	/// The About box of a component in the property grid: shows the product name and build.
	/// </summary>
	public class TypeEditorBase : UITypeEditor {
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Shows the About text of the component with product id <paramref name="productId"/> and
		/// returns the value unchanged.
		/// </summary>
		protected object I(int productId, ITypeDescriptorContext context, IServiceProvider provider, object value) {
			string name = context != null && context.Instance != null ? context.Instance.GetType().Name : "";
			MessageBox.Show(name + "\r\n" + (value as string), "About " + name, MessageBoxButtons.OK, MessageBoxIcon.Information);
			return value;
		}
	}
}
