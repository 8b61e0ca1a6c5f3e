/*
 * Shared shape of payment-like records, exposed to reports through VisibleInReports; DateTime and
 * Location are settable, while the register flag, register amount and the labels are read-only.
 */
using System;
using DevExpress.Persistent.Base;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Interfaces;

[VisibleInReports(true)]
public interface IPayment {

    DateTime DateTime { get; set; }
    Location Location { get; set; }

    bool IsRegisterPayment { get; }
    decimal RegisterAmount { get; }

    string Name { get; }
    string DataType { get; }
}
