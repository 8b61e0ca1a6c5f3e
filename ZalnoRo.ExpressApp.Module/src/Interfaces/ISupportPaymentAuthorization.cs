/*
 * Implemented by objects that can supply the Payment to be authorized through their single method,
 * GetPaymentToAuthorize.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.Persistent.BaseImpl.Xpo;

using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Interfaces;

public interface ISupportPaymentAuthorization 
{
    Payment GetPaymentToAuthorize();
}
