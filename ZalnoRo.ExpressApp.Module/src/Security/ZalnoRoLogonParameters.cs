/*
 * Holds the choices on the logon form: a location, an employee and a password, kept in memory and
 * never persisted. Picking a location narrows the employee list to people linked to that location.
 * Both lists are read through the ObjectSpace property, which must be set before
 * AvailableLocations is read or saved values are loaded. The chosen location and employee are
 * saved between sessions as key strings through ICustomObjectSerialize, and a fallback applies
 * when no valid saved values exist.
 */
using System;
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Properties;

namespace ZalnoRo.ExpressApp.Module.Security;

[NonPersistent]
public class ZalnoRoLogonParameters : INotifyPropertyChanged, ICustomObjectSerialize
{
    private Location location;
    private Employee employee;
    private string password;
    private XPCollection<Location> availableLocations;
    private XPCollection<Employee> availableEmployees;

    /// <summary>
    /// The refresh returns at once here because the employee collection is not created yet; the
    /// filter is applied later, when AvailableEmployees is first read.
    /// </summary>
    public ZalnoRoLogonParameters()
    {
        RefreshAvailableEmployees();
    }

    [DataSourceProperty("AvailableLocations")]
    [ImmediatePostData()]
    [Appearance("ZalnoRoLogonParameters.Location_HiddenWhenUnnecessarry",
        Visibility = DevExpress.ExpressApp.Editors.ViewItemVisibility.Show,
        Criteria = "HideLocationEditor",
        Context = "DetailView")]
    public Location Location
    {
        get { return this.location; }
        // Each new location re-filters the employee list, which can clear Employee if that person
        // is not linked to the new location.
        set
        {
            this.location = value;
            this.RefreshAvailableEmployees();
        }
    }

    [DataSourceProperty("AvailableEmployees")]
    [ImmediatePostData]
    [ModelDefault("Caption", "User")]
    public Employee Employee
    {
        get { return this.employee; }
        set
        {
            this.employee = value;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Employee"));
        }
    }
    [PasswordPropertyText(true)]
    public string Password
    {
        get { return this.password; }
        set
        {
            this.password = value;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Password"));
        }
    }

    [Browsable(false)]
    public IObjectSpace ObjectSpace { get; set; }

    /// <summary>
    /// True when there are zero or one active locations, for example one location gives true and
    /// three give false; false while the collection is null.
    /// </summary>
    private bool HideLocationEditor
    {
        get
        {
            if (this.AvailableLocations is null)
            {
                return false;
            }

            return !(this.AvailableLocations.Count > 1);
        }
    }

    /// <summary>
    /// Set only as a side effect of reading AvailableLocations, so it stays 0 until that getter has
    /// run.
    /// </summary>
    public int AvailableLocationsCount { get; private set; }
    
    [Browsable(false)]
    public XPCollection<Location> AvailableLocations
    {
        get
        {
            if (this.ObjectSpace is null)
            {
                throw new InvalidOperationException("objectSpace is null");
            }

            if (this.availableLocations is null)
            {
                this.availableLocations = (XPCollection<Location>)this.ObjectSpace.GetObjects<Location>();
                this.availableLocations.BindingBehavior = CollectionBindingBehavior.AllowNone;
                this.availableLocations.CollectionChanged += this.availableLocations_CollectionChanged;
                this.availableLocations.Criteria = new BinaryOperator("IsActive", true);

            }

            // The collection is reloaded on every read, so Count and AvailableLocationsCount
            // always reflect the active locations currently in the data store.
            this.availableLocations.Reload();
            this.AvailableLocationsCount = this.availableLocations.Count;
            return this.availableLocations;
        }
    }

    /// <summary>
    /// Any change to the location collection commits the pending changes of the whole ObjectSpace.
    /// </summary>
    private void availableLocations_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
    {
        this.ObjectSpace.CommitChanges();
    }

    [Browsable(false)]
    public XPCollection<Employee> AvailableEmployees
    {
        get
        {
            // The collection is built once, shows only UserName, blocks adding and removing
            // through bound editors, and receives its filter from RefreshAvailableEmployees.
            if (this.availableEmployees is null)
            {
                this.availableEmployees = (XPCollection<Employee>)this.ObjectSpace.GetObjects<Employee>();
                this.availableEmployees.DisplayableProperties = "UserName";
                this.availableEmployees.BindingBehavior = CollectionBindingBehavior.AllowNone;
                this.RefreshAvailableEmployees();
            }

            return this.availableEmployees;
        }
    }

    void RefreshAvailableEmployees()
    {
        if (this.availableEmployees == null)
        {
            return;
        }

        // Keeps non-service accounts that have a non-guest link to the selected location, where
        // that person either holds a role with IsDefaultRole false or has UseTimeEntry set; the
        // location key fills the single placeholder.
        this.availableEmployees.Criteria = CriteriaOperator.Parse(
            "IsServiceAccount = False And Locations[Location.Oid = ? And IsGuest = False And (Roles[IsDefaultRole = False].Count() > 0 Or UseTimeEntry = True)]",
            this.location?.Oid);

        // Reset Employee if it is not among available employees
        if (this.Employee != null &&
            this.availableEmployees.IndexOf(this.Employee) == -1)
        {
            this.Employee = null;
        }
    }
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Location is set before Employee because setting Location re-filters the employee list and
    /// could otherwise clear the restored employee.
    /// </summary>
    public void ReadPropertyValues(SettingsStorage storage)
    {
        try
        {
            // The Guid constructor throws when the saved string is missing or malformed, which
            // sends control to the fallback below.
            this.Location = this.ObjectSpace.GetObjectByKey<Location>(new Guid(storage.LoadOption("", "Location")));
            if (this.Location is null && this.AvailableLocations.Count > 0)
            {
                this.Location = this.AvailableLocations[0];
            }
            // If this key matches no employee, Employee becomes null and no fallback runs.
            this.Employee = this.ObjectSpace.GetObjectByKey<Employee>(new Guid(storage.LoadOption("", "Employee")));
        }
        catch (Exception)
        {
            // The fallback picks the first active location and the employee whose UserName matches
            // the administrator name from resources.
            if (this.AvailableLocations.Count > 0)
            {
                this.Location = this.AvailableLocations[0];
            }
            this.Employee = this.ObjectSpace.FindObject<Employee>(new BinaryOperator("UserName", Resources.AdministratorUserName));
        }
    }
    /// <summary>
    /// Both keys are written with an empty path, and both Location and Employee must be set before
    /// this is called.
    /// </summary>
    public void WritePropertyValues(SettingsStorage storage)
    {
        storage.SaveOption("", "Location", this.location.Oid.ToString());
        storage.SaveOption("", "Employee", this.employee.Oid.ToString());
    }
}
