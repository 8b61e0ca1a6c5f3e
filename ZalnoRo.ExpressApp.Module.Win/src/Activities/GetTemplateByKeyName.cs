/*
 * Finds the template whose KeyName equals the given key, through the workflow's object space.
 */
using System;
using ZalnoRo.ExpressApp.Module.Entities;
using System.Activities;
using DevExpress.ExpressApp;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Workflow.Activities;

namespace ZalnoRo.ExpressApp.Module.Win.Activities;

public class GetTemplateByKeyName : ObjectSpaceActivityBase<Template>
{
    [RequiredArgument]
    public InArgument<Object> KeyName { get; set; }
    
    protected override void Execute(NativeActivityContext context)
    {
        DevExpress.ExpressApp.IObjectSpace os = GetObjectSpace(context);
        // The key is read as a string. SingleOrDefault gives null when no template matches and
        // throws when more than one does.
        Result.Set(context, os.GetObjects<Template>(CriteriaOperator.Parse("KeyName = ?", KeyName.Get<string>(context))).SingleOrDefault());
    }
}
