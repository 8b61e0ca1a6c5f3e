/*
 * Exposes the logged-on location to criteria text as a registered function; Register adds it to
 * the global function table only once.
 */
using System;
using DevExpress.Data.Filtering;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.FunctionOperators
{
    /// <summary>
    /// CurrentLocationId(): the Oid of the location the user logged on to, or null.
    /// </summary>
    public class CurrentLocationIdOperator : ICustomFunctionOperator
    {
        public const string FunctionName = "CurrentLocationId";

        public static void Register()
        {
            if (CriteriaOperator.GetCustomFunction(FunctionName) == null)
            {
                CriteriaOperator.RegisterCustomFunction(new CurrentLocationIdOperator());
            }
        }

        public string Name => FunctionName;

        /// <summary>
        /// Operands are ignored and the value is read anew on each call, so filters like
        /// Location.Oid = CurrentLocationId() follow its current value.
        /// </summary>
        public object Evaluate(params object[] operands) => ZalnoRoSecuritySystem.CurrentLocationId;

        public Type ResultType(params Type[] operands) => typeof(Guid);
    }
}
