/*
 * Declares link templates that attach rule attributes to the members named Status, Diagnosis and
 * SettingsDisabledHint through ApplyTo. The Dev and Channel bases give all three members the same
 * condition: a comparison against the value at the relative path to COND_STATUS_DIAG, with
 * argument 1. Status and Diagnosis use the Equal rule type and SettingsDisabledHint uses the
 * Unequal one. The numbered subclasses inherit those rules and only add DynamicEnumerationDefault
 * values for Diagnosis and Status.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace RalveZo.DeviceModel.DataObjects
{
    /// <summary>
    /// The path here climbs with two "^." steps before COND_STATUS_DIAG; every rule in this class
    /// uses argument 1 and EConstraintDependencyUsage.Both.
    /// </summary>
    [ApplyTo(
        "Status", 
        typeof(ApplicableIfArgumentsAndParametersEqualAttribute), 
        EConstraintDependencyUsage.Both, 
        "^.^.COND_STATUS_DIAG", 
        1)]
    [ApplyTo(
        "Diagnosis", 
        typeof(ApplicableIfArgumentsAndParametersEqualAttribute), 
        EConstraintDependencyUsage.Both, 
        "^.^.COND_STATUS_DIAG", 
        1)]
    [ApplyTo(
        "SettingsDisabledHint", 
        typeof(ApplicableIfArgumentsAndParametersUnequalAttribute), 
        EConstraintDependencyUsage.Both, 
        "^.^.COND_STATUS_DIAG", 
        1)]
    public class Diag_Status_Link_Template_Dev: Diag_Status_Link_Template
    {
    }
    

    /// <summary>
    /// Same rules as the Dev variant, except that each path has one more "^." step.
    /// </summary>
    [ApplyTo(
        "Diagnosis", 
        typeof(ApplicableIfArgumentsAndParametersEqualAttribute), 
        EConstraintDependencyUsage.Both, 
        "^.^.^.COND_STATUS_DIAG", 
        1)]
    [ApplyTo(
        "Status", 
        typeof(ApplicableIfArgumentsAndParametersEqualAttribute), 
        EConstraintDependencyUsage.Both, 
        "^.^.^.COND_STATUS_DIAG", 
        1)]
    [ApplyTo(
        "SettingsDisabledHint", 
        typeof(ApplicableIfArgumentsAndParametersUnequalAttribute), 
        EConstraintDependencyUsage.Both, 
        "^.^.^.COND_STATUS_DIAG", 
        1)]
    public class Diag_Status_Link_Template_Channel: Diag_Status_Link_Template
    {
    }

    /// <summary>
    /// Inherits the Dev rules and adds defaults of 3 for Diagnosis and 4 for Status.
    /// </summary>
    [ApplyTo("Diagnosis", typeof(DynamicEnumerationDefaultAttribute), 3)]
    [ApplyTo("Status", typeof(DynamicEnumerationDefaultAttribute), 4)]
    public class Diag_Status_Link_Template_Dev1: Diag_Status_Link_Template_Dev{
    }

    /// <summary>
    /// Same Dev rules, but both defaults are 1.
    /// </summary>
    [ApplyTo("Diagnosis", typeof(DynamicEnumerationDefaultAttribute), 1)]
    [ApplyTo("Status", typeof(DynamicEnumerationDefaultAttribute), 1)]
    public class Diag_Status_Link_Template_Dev2: Diag_Status_Link_Template_Dev{
    }

    /// <summary>
    /// Uses the same defaults as Diag_Status_Link_Template_Dev1, on top of the Channel rules.
    /// </summary>
    [ApplyTo("Diagnosis", typeof(DynamicEnumerationDefaultAttribute), 3)]
    [ApplyTo("Status", typeof(DynamicEnumerationDefaultAttribute), 4)]
    public class Diag_Status_Link_Template_Channel1: Diag_Status_Link_Template_Channel{
    }

    /// <summary>
    /// Differs from Diag_Status_Link_Template_Channel1 only in its Diagnosis default of 0.
    /// </summary>
    [ApplyTo("Diagnosis", typeof(DynamicEnumerationDefaultAttribute), 0)]
    [ApplyTo("Status", typeof(DynamicEnumerationDefaultAttribute), 4)]
    public class Diag_Status_Link_Template_Channel2: Diag_Status_Link_Template_Channel{
    }
}
