using DevExpress.Xpo;
using RENSATIX.Encryption;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.Tests.ControlPanel
{
    // The entities look at the process-wide security system, so this runs apart from the XAF tests.
    [Collection("XafApplication")]
    public class PasswordTests
    {
        [Fact]
        public void SaltedPasswordIsAcceptedByTheEmployeeLogOn()
        {
            string password = Password.GenerateRandomPassword(16);
            Assert.Equal(16, password.Length);
            Assert.NotEqual(password, Password.GenerateRandomPassword(16));

            // As the reset's UPDATE writes it into the Employee row.
            var employee = new Employee(new Session());
            typeof(Employee).GetProperty("StoredPassword", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(employee, Password.GenerateSaltedPassword(password, 6));
            Assert.True(employee.ComparePassword(password));
            Assert.False(employee.ComparePassword(password + "x"));
        }
    }
}
