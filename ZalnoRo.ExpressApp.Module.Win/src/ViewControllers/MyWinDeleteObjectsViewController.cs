/*
 * Puts a confirmation form in front of deletion when the viewed type carries
 * DeleteObjectConfirmation attributes. Delete asks the helper whether confirmation is needed and
 * which message, side effects and keyword to show. It then fills the message's placeholder with
 * the object's text or the selection count, and runs the base deletion only after the form returns
 * OK. Types with no matching attribute are deleted with no extra prompt.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using DevExpress.Persistent.BaseImpl;
using ZalnoRo.ExpressApp.Module.Attributes;
using System.Windows.Forms;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class MyWinDeleteObjectsViewController: DeleteObjectsViewController
    {
        protected override void Delete(SimpleActionExecuteEventArgs args) {
            bool isDeleteConfirmed = false;

            bool confirmationRequired;
            string confirmationMessage;
            string sideEffects;
            string keyword;
            GetDeleteObjectConfirmationMessage(View.ObjectTypeInfo.Type, args.SelectedObjects,
                out confirmationRequired, out confirmationMessage, out sideEffects, out keyword);

            if (confirmationRequired)
            {
                if (args.SelectedObjects.Count == 1)
                {
                    // For a single selection, the current object is read again by key from the
                    // object space and its ToString fills placeholder {0}; if the key or the
                    // reloaded object is null, the message stays unformatted.
                    object key = ObjectSpace.GetKeyValue(args.CurrentObject);
                    if (key != null)
                    {
                        object selectedObject = ObjectSpace.GetObjectByKey(View.ObjectTypeInfo.Type, key);
                        if (selectedObject != null)
                        {
                            confirmationMessage = string.Format(confirmationMessage, selectedObject.ToString());
                        }
                    }
                }
                else if (args.SelectedObjects.Count > 1)
                {
                    // With several objects, {0} becomes the count, e.g. 3 selected objects turn
                    // "Delete {0} records?" into "Delete 3 records?".
                    confirmationMessage = string.Format(confirmationMessage, args.SelectedObjects.Count);
                }

                // Any result other than OK, such as closing the form, leaves the objects
                // untouched.
                using (DeleteObjectConfirmationForm form = new DeleteObjectConfirmationForm(confirmationMessage, sideEffects, keyword))
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        isDeleteConfirmed = true;
                    }
                }
            }
            else
            {
                isDeleteConfirmed = true;
            }

            if (isDeleteConfirmed)
            {
                base.Delete(args);
            }
        }

        /// <summary>
        /// Combines every DeleteObjectConfirmation attribute on the type and its ancestors:
        /// confirmation is needed if any attribute has no criteria, or has criteria that at least
        /// one selected object satisfies. Message, keyword and effects are overwritten by each
        /// attribute in turn, so the last one enumerated supplies them even if it did not itself
        /// require confirmation.
        /// </summary>
        private void GetDeleteObjectConfirmationMessage(Type objectType, IList objects,
            out bool confirmationRequired, out string summary, out string effects, out string keyword)
        {
            confirmationRequired = false;
            summary = null;
            effects = null;
            keyword = null;

            string confirmationMessage = null;
            string sideEffects = null;
            bool requireConfirmation = false;
            string theKeyword = null;
            Array.ForEach(objectType.GetCustomAttributes(typeof(DeleteObjectConfirmationAttribute), true), attr => {
                string criteria = ((DeleteObjectConfirmationAttribute)attr).Criteria;
                if (string.IsNullOrEmpty(criteria))
                {
                    requireConfirmation = true;
                }
                else
                {
                    foreach (object obj in objects)
                    {
                        // The criteria string is parsed again for each object; one match is
                        // enough, so the loop stops at the first.
                        if (ObjectSpace.IsObjectFitForCriteria(obj, DevExpress.Data.Filtering.CriteriaOperator.Parse(criteria)) == true)
                        {
                            requireConfirmation = true;
                            break;
                        }
                    }
                }

                theKeyword = ((DeleteObjectConfirmationAttribute)attr).Keyword;

                if (objects.Count == 1)
                {
                    confirmationMessage = ((DeleteObjectConfirmationAttribute)attr).ConfirmationMessage;
                }
                else
                {
                    // The multiple-object text falls back to the single-object message when it is
                    // empty, and a Count of 0 also takes this branch.
                    confirmationMessage = ((DeleteObjectConfirmationAttribute)attr).ConfirmationMessageMultiple;
                    if (string.IsNullOrEmpty(confirmationMessage))
                    {
                        confirmationMessage = ((DeleteObjectConfirmationAttribute)attr).ConfirmationMessage;
                    }
                }
                sideEffects = ((DeleteObjectConfirmationAttribute)attr).Effects;
            });

            confirmationRequired = requireConfirmation;
            summary = confirmationMessage;
            effects = sideEffects;
            keyword = theKeyword;
        }
    }
}
