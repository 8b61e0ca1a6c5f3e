/*
 * Returns a location's custom text for a key name and an optional language. Without a location, it
 * returns an empty string.
 */
using System.Activities;
using ZalnoRo.ExpressApp.Module.Entities;
using Location = ZalnoRo.ExpressApp.Module.Entities.Location;

namespace ZalnoRo.ExpressApp.Module.Win.Activities;

public class GetLocationCustomText : CodeActivity
{

    [RequiredArgument]
    public InArgument<Location> Location { get; set; }

    [RequiredArgument]
    public InArgument<string> KeyName { get; set; }

    public InArgument<Language> Language { get; set; }

    public OutArgument<string> Result { get; set; }
    protected override void Execute(CodeActivityContext context) {
        var loc = Location.Get(context);
        var lang = Language.Get(context);
        if(loc != null) {
            // Both KeyName and the possibly null language go to the location's lookup, with an
            // empty string as the third argument.
            Result.Set(context, loc.GetLocationCustomTextByKeyName(KeyName.Get(context), lang, ""));
        }
        else {
            // The null case still sets Result, so later activities always receive a string.
            Result.Set(context, string.Empty);
        }
    }
}
