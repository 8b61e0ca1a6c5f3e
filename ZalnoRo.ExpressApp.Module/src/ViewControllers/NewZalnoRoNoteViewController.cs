/*
 * Offers a popup action on root detail views whose object implements ISupportZalnoRoNotes, showing
 * a new ZalnoRoNote built by that object. The action's visibility rests on two Active items: a
 * Create permission check made at activation, and a built-in-account check that is redone on every
 * current-object change.
 */
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Xpo;
using System;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Interfaces;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public partial class NewZalnoRoNoteViewController : DevExpress.ExpressApp.ViewController
    {
        public NewZalnoRoNoteViewController()
        {
            InitializeComponent();
            RegisterActions(components);
            // The action is offered only on views whose object implements
            // ISupportZalnoRoNotes.
            TargetObjectType = typeof(ISupportZalnoRoNotes);
        }
        protected override void OnActivated()
        {
            base.OnActivated();

            // The action stays hidden unless the current user may create a ZalnoRoNote.
            popupWindowShowActionNewZalnoRoNote.Active.SetItemValue("Security", DevExpress.ExpressApp.SecuritySystem.IsGranted(new DevExpress.ExpressApp.Security.PermissionRequest(View.ObjectSpace, typeof(ZalnoRoNote), DevExpress.Persistent.Base.SecurityOperations.Create, null, null)));

            // Covers the object already shown; the handler below covers later changes.
            SetActionsForCurrentUser();

            View.CurrentObjectChanged += View_CurrentObjectChanged;
        }
        private void View_CurrentObjectChanged(object sender, System.EventArgs e)
        {
            SetActionsForCurrentUser();
        }
        private void SetActionsForCurrentUser()
        {
            // An Employee with IsBuiltInAccount true hides the action; for objects that are not an
            // Employee the item keeps its previous value.
            Employee employee = View.CurrentObject as Employee;
            if (employee != null)
            {
                popupWindowShowActionNewZalnoRoNote.Active.SetItemValue("DisabledForBuiltIn", !employee.IsBuiltInAccount);
            }
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            // Releases the subscription made in OnActivated, so repeated activations do not stack
            // handlers.
            View.CurrentObjectChanged -= View_CurrentObjectChanged;

            base.OnDeactivated();
        }
        private void popupWindowShowActionNewZalnoRoNote_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // The note lives in a nested space, so it reaches the view's object space only when
            // the popup's changes are committed.
            DevExpress.ExpressApp.IObjectSpace objectSpace = View.ObjectSpace.CreateNestedObjectSpace();

            ISupportZalnoRoNotes entity = objectSpace.GetObject<ISupportZalnoRoNotes>(View.CurrentObject as ISupportZalnoRoNotes);

            // The cast requires an XPO object space; GetObject above has already moved the current
            // object into it.
            ZalnoRoNote note = entity.CreateZalnoRoNote(((XPObjectSpace)objectSpace).Session);
            DevExpress.ExpressApp.View detailView = Application.CreateDetailView(objectSpace, objectSpace.GetObject((ZalnoRoNote)note));
            e.View = detailView;
        }

    }
}
