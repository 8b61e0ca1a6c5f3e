/*
 * Custom XAF authentication. Authenticate validates the logon parameters, loads the employee in
 * the caller's object space and records the chosen location through ZalnoRoSecuritySystem. Logoff
 * clears that location again. The password is dropped from the parameters when secured values are
 * cleared.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Security;

/// <summary>
/// Logon through ZalnoRoLogonParameters: the chosen employee's password is checked, and the
/// chosen location becomes the current location of the session.
/// </summary>
public class ZalnoRoAuthentication : AuthenticationBase
{
    private ZalnoRoLogonParameters logonParameters = new ZalnoRoLogonParameters();

    public override Type LogonParametersType
    {
        get => typeof(ZalnoRoLogonParameters);
        // Assignments are ignored, so the type always stays ZalnoRoLogonParameters.
        set { }
    }

    public override object LogonParameters
    {
        get => logonParameters;
        // Any other parameter type makes the cast throw InvalidCastException.
        set => logonParameters = (ZalnoRoLogonParameters)value;
    }

    public override object Authenticate(IObjectSpace objectSpace)
    {
        if (logonParameters.Location is null)
        {
            throw new AuthenticationException("", "Select a location.");
        }
        if (logonParameters.Employee is null)
        {
            throw new AuthenticationException("", "Select a user.");
        }

        // Reloading by Oid ties the returned employee and location to this object space rather
        // than to the objects held by the logon parameters.
        var employee = objectSpace.GetObjectByKey<Employee>(logonParameters.Employee.Oid);
        if (employee is null || !employee.IsActive || !employee.ComparePassword(logonParameters.Password))
        {
            // A missing employee, an inactive one and a wrong password all give this same message.
            throw new AuthenticationException(logonParameters.Employee.UserName, "Login failed. Make sure your user name and password are correct.");
        }

        ZalnoRoSecuritySystem.SetCurrentLocation(objectSpace.GetObjectByKey<Location>(logonParameters.Location.Oid));
        return employee;
    }

    public override void Logoff()
    {
        base.Logoff();
        ZalnoRoSecuritySystem.SetCurrentLocation(null);
    }

    public override void ClearSecuredLogonParameters()
    {
        logonParameters.Password = null;
        base.ClearSecuredLogonParameters();
    }
}
