/*
 * Kinds of medical entries: allergy, condition, or disease.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum MedicalConditionType {
    Allergy,
    Condition,
    Disease
}
