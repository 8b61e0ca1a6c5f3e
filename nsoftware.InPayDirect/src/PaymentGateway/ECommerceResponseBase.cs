/*
 * Subclasses ChargeResponseData with an empty constructor and a shallow-copying Clone override.
 */
using System.ComponentModel.Design;
using System.Resources;
using System.Windows.Forms;
namespace PaymentGateway {
internal class ECommerceResponseBase: ChargeResponseData {
  public ECommerceResponseBase() {
    return;
  }


  public override object Clone() {
    // Copy is shallow, so reference-typed fields stay shared with the original.
    return this.MemberwiseClone();
  }


}

}
