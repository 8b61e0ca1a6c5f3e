using System;
using DevExpress.ExpressApp.Model;

namespace ZalnoRo.ExpressApp.Module.Model;

/// <summary>
/// Shows a property in the model editor only on members and editors of a DateTime value.
/// </summary>
public class DateTimeVisibilityCalculator : IModelIsVisible
{
    public bool IsVisible(IModelNode node, string propertyName)
    {
        var type = (node as IModelMember)?.Type ?? (node as IModelPropertyEditor)?.ModelMember?.Type;
        return type == typeof(DateTime) || type == typeof(DateTime?);
    }
}
