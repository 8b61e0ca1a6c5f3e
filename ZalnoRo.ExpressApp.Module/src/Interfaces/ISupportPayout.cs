/*
 * Read-only view of a record that feeds an employee payout: when it happened, which employee it
 * belongs to, a description, and two amounts.
 */
using System;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.BaseImpl;

namespace ZalnoRo.ExpressApp.Module.Interfaces;

public interface ISupportPayout {

    DateTime DateTime { get; }
    Employee Employee { get; }

    string Description { get; }
    /// <summary>
    /// PayoutSubtotal and PayoutBalance are separate members; the interface itself does not define
    /// how they relate.
    /// </summary>
    decimal PayoutSubtotal { get; }

    decimal PayoutBalance { get; }
}
