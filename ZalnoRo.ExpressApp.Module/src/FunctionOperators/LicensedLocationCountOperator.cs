/*
 * Registers a parameterless criteria function that returns the location count held by
 * REV23LicenseContext.Instance, so rules and criteria can compare against it.
 */
using System;
using DevExpress.Data.Filtering;


namespace ZalnoRo.ExpressApp.Module.FunctionOperators
{
    /// <summary>
    /// LicensedLocationCount(): the number of studio locations the licence allows.
    /// </summary>
    public class LicensedLocationCountOperator : ICustomFunctionOperator
    {
        public const string FunctionName = "LicensedLocationCount";

        public static void Register()
        {
            if (CriteriaOperator.GetCustomFunction(FunctionName) == null)
            {
                CriteriaOperator.RegisterCustomFunction(new LicensedLocationCountOperator());
            }
        }

        public string Name => FunctionName;

        /// <summary>
        /// Operands are ignored and LocationCount is read on every call rather than held by the
        /// registered instance.
        /// </summary>
        public object Evaluate(params object[] operands) => REV23LicenseContext.Instance.LocationCount;

        public Type ResultType(params Type[] operands) => typeof(int);
    }
}
