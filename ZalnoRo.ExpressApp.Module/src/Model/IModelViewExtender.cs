/*
 * Adds an AutoCommit flag to views in the Application Model.
 */
using DevExpress.ExpressApp;
using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Model;

public interface IModelViewExtender {

    [Category("Behavior")]
    bool AutoCommit { get; set; }
}
