/*
 * Supplies licenses for Ptechhotel components: at run time it builds a license from a saved key,
 * otherwise it asks LicenseHelper for a key, saves it into the context and returns an empty
 * license.
 */
using System;
using System.Text;
using System.Security;
using System.ComponentModel;
using PaymentGateway;

namespace nsoftware.InPayDirect {
internal sealed class PtechhotelExtraValues: LicenseProvider{
  public override License GetLicense(LicenseContext context,Type type,object instance,bool allowExceptions){
    int status= 0;
    LicenseData LicGen=null;string key;Ptechhotel component;
    if(null==context){return null;}
    if(context.UsageMode==LicenseUsageMode.Runtime){
      key=null;
      // A security or URI failure leaves key null, so control falls through to fetching a key.
      try{key=context.GetSavedLicenseKey(type,null);}catch(SecurityException){}catch(UriFormatException){}
      // The appended zero byte ends the key; instance must be a Ptechhotel or the cast throws.
      if(null!=key){LicGen=new LicenseData(Encoding.Default.GetBytes(key+"\0"));component=(Ptechhotel)instance;component.RuntimeLicense=key;}
      if(LicGen!=null){return LicGen;}
    }
    if(LicGen==null){
      key=null;
      try{key=LicenseHelper.GetRuntimeKey(56,type,ref status);}catch(Exception){}
      if(key!=null){context.SetSavedLicenseKey(type,key);}
    }
    // Reached even when no key was found.
    return new LicenseData(null);}
}
}
