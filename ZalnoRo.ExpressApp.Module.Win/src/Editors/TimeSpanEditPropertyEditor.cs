/*
 * Property editor for TimeSpan members that shows a TimeSpanEdit limited to non-negative hours and
 * minutes. The constructor rejects any other member type and reads the touch-mode flag from the
 * application's model options.
 */
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Persistent.Base;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using ZalnoRo.ExpressApp.Module.Win.Model;

namespace ZalnoRo.ExpressApp.Module.Win.Editors;

/// <summary>
/// The false second argument registers it for TimeSpan without making it the default editor.
/// </summary>
[PropertyEditor(typeof(TimeSpan), false)]
public class TimeSpanEditPropertyEditor : DXPropertyEditor
{
    private readonly bool EnableTouchMode;

    public TimeSpanEditPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
    {
        var memberType = model.ModelMember.Type;
        List<Type> types = new List<Type> { typeof(TimeSpan) };
        // The list holds only TimeSpan, so any other type, nullable TimeSpan included, throws
        // here.
        if (!types.Contains(memberType))
            throw new Exception("Can't use TimeSpanEditPropertyEditor with property type " + memberType.FullName);
        // The cast requires the application's Options node to implement
        // IModelOptionsZalnoRoWinModule.
        EnableTouchMode = ((IModelOptionsZalnoRoWinModule)model.Application.Options).ZalnoRoWinModule.EnableTouchMode;
    }

    protected override object CreateControlCore()
    {
        var edit = new TimeSpanEdit();

        edit.Properties.AllowEditDays = false;
        edit.Properties.AllowEditSeconds = false;

        // The mask shows hours and minutes with H and M labels; with days and seconds turned off,
        // a value such as 1:30 displays as "1 H 30 M".
        edit.Properties.MaskSettings.Set("mask", "h H m M");
        edit.Properties.MaskSettings.Set("allowNegativeValues", false);
        edit.Properties.Mask.UseMaskAsDisplayFormat = true;

        return edit;
    }

    protected override RepositoryItem CreateRepositoryItem()
    {
        return new RepositoryItemTimeSpanEdit();
    }

    protected override void SetupRepositoryItem(RepositoryItem item)
    {
        base.SetupRepositoryItem(item);
    }
}
