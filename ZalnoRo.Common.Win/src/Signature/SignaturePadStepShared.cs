/*
 * Defines a checkbox step with its text, and a result that holds a boolean value.
 */
namespace ZalnoRo.Common.Win.Signature
{
    public class SignaturePadCheckboxStep : SignaturePadStepBase 
    {
        public string Text { get; set; }
    }
    public class SignaturePadCheckboxStepResult : SignaturePadStepResultBase { 
        public bool Value { get; set; }
    }
}
