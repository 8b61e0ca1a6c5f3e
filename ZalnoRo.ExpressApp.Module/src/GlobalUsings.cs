// The namespaces that the module's entity files use without importing them.
global using System;
global using System.ComponentModel;
global using System.Text;
global using DevExpress.Data.Filtering;
global using DevExpress.Drawing;
global using DevExpress.ExpressApp;
global using DevExpress.ExpressApp.Actions;
global using DevExpress.ExpressApp.ConditionalAppearance;
global using DevExpress.ExpressApp.DC;
global using DevExpress.ExpressApp.Editors;
global using DevExpress.ExpressApp.Model;
global using DevExpress.Persistent.Base;
global using DevExpress.Persistent.BaseImpl;
global using DevExpress.Persistent.Validation;
global using DevExpress.Xpo;
global using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
global using SecurityOperations = DevExpress.ExpressApp.Security.SecurityOperations;
