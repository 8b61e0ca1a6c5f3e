/*
 * Holds the messaging settings for one location: which templates to use for appointment, service
 * and customer messages, the SMTP server and its credentials, and the Twilio and SendGrid keys. A
 * Location links to one such object, and the Location setter keeps both sides of that link in
 * step. AfterConstruction seeds new objects with templates found by name, a one-day reminder lead
 * time and port 25. SendMessage sends mail through SmtpClient and SendSms sends texts through
 * Twilio. Unless told not to, both record an error SystemMessage on failure, and both then rethrow
 * so the caller still sees the exception.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using Twilio;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;

namespace ZalnoRo.ExpressApp.Module.Entities
{
  [ImageName("VirtualReceptionistOptions")]
  [ModelDefault("Caption", "Virtual Receptionist Options")]
  [Appearance("VirtualReceiptionist_HideUserNameAndPasswordWhenNoAuthenticationRequired", TargetItems = "UserName;Password", Enabled = false, Criteria = "!UseAuthentication", Context = "Any")]
  public class WorkflowOptions : BaseObject
  {
    private Location fLocation;  // This object can be owned (composited) by one and only one instance of the type Location, so our location member is private, and will be set in our Location setter and getter below.
    private Template fAppointmentConfirmationEmailTemplate;
    private Boolean fAppointmentConfirmationEmailTemplateIsHtml;
    private Template fAppointmentConfirmationSmsTemplate;
    private Template fAppointmentReminderEmailTemplate;
    private Boolean fAppointmentReminderEmailTemplateIsHtml;
    private Template fAppointmentReminderSmsTemplate;
    private TimeSpan fAppointmentReminderTimeSpan;
    private Template fAftercareInstructionsEmailTemplate;
    private Boolean fAftercareInstructionsEmailTemplateIsHtml;
    private Template fNewCustomerEmailTemplate;
    private Boolean fNewCustomerEmailTemplateIsHtml;
    private Template fAppointmentCancellationSmsTemplate;
    private Template fConsentFormCustomerCopyEmailTemplate;
    private Boolean fConsentFormCustomerCopyEmailTemplateIsHtml;
    private Template fServiceFollowUpEmailTemplate;
    private Boolean fServiceFollowUpEmailTemplateIsHtml;
    private Template fServiceFollowUpSmsTemplate;
    private string fEmail;
    private string fDisplayName;
    private string fHost;
    private int fPort;
    private Boolean fUseAuthentication;
    private string fUserName;
    private string fStoredPassword;
    private Boolean fEnableSsl;
    private string fTwilioAccountSid;
    private string fSendGridApiKey;
    private string fTwilioAuthToken;
    private string fTwilioPhoneNumber;

    public WorkflowOptions(Session session) : base(session)
    {

    }

    /// <summary>
    /// Hidden from detail, list and lookup views, so the link to its Location is changed in code
    /// rather than by editing this object.
    /// </summary>
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public Location Location
    {
      get
      {
        return fLocation;
      }
      set
      {
        // Assigning the same Location again is a no-op, so no back-reference update or change
        // notification is repeated.
        if (fLocation == value)
          return;

        //This variable will hold a reference to the object current assigned to our property, used to break Parent/Child assignment, cache it now before changing it below.
        Location oldLocation = fLocation;
        fLocation = value;

        // While XPO loads the object from the database, only the field is set. No back-references
        // are touched and OnChanged is not raised, so loading does not report a change.
        if (IsLoading)
          return;

        // Detaches the previous Location only if it still points at this object. For example,
        // moving these options from Location A to Location B clears A.WorkflowOptions and then
        // sets B.WorkflowOptions to this.
        if (oldLocation != null && oldLocation.WorkflowOptions == this)
          oldLocation.WorkflowOptions = null;

        if (fLocation != null)
          fLocation.WorkflowOptions = this;

        // Raised by hand because the field was assigned directly instead of through
        // SetPropertyValue.
        OnChanged("Location");
      }
    }

    [ModelDefault("Caption", "Appointment Confirmation Email Template")]
    [DataSourceCriteria("ObjectTypeName = 'ZalnoRo.ExpressApp.Module.Entities.Appointment'")]
    public Template AppointmentConfirmationEmailTemplate
    {
      get
      {
        return fAppointmentConfirmationEmailTemplate;
      }
      set
      {
        SetPropertyValue("AppointmentConfirmationEmailTemplate", ref fAppointmentConfirmationEmailTemplate, value);
      }
    }

    [ModelDefault("Caption", "Appointment Confirmation Email Template is HTML")]
    public Boolean AppointmentConfirmationEmailTemplateIsHtml
    {
      get
      {
        return fAppointmentConfirmationEmailTemplateIsHtml;
      }
      set
      {
        SetPropertyValue("AppointmentConfirmationEmailTemplateIsHtml", ref fAppointmentConfirmationEmailTemplateIsHtml, value);
      }
    }

    [ModelDefault("Caption", "Appointment Confirmation Text Message Template")]
    [DataSourceCriteria("ObjectTypeName = 'ZalnoRo.ExpressApp.Module.Entities.Appointment'")]
    public Template AppointmentConfirmationSmsTemplate
    {
      get
      {
        return fAppointmentConfirmationSmsTemplate;
      }
      set
      {
        SetPropertyValue("AppointmentConfirmationSmsTemplate", ref fAppointmentConfirmationSmsTemplate, value);
      }
    }


    [ModelDefault("Caption", "Appointment Reminder Email Template")]
    [DataSourceCriteria("ObjectTypeName = 'ZalnoRo.ExpressApp.Module.Entities.Appointment'")]
    public Template AppointmentReminderEmailTemplate
    {
      get
      {
        return fAppointmentReminderEmailTemplate;
      }
      set
      {
        SetPropertyValue("AppointmentReminderEmailTemplate", ref fAppointmentReminderEmailTemplate, value);
      }
    }

    [ModelDefault("Caption", "Appointment Reminder Email Template is HTML")]
    public Boolean AppointmentReminderEmailTemplateIsHtml
    {
      get
      {
        return fAppointmentReminderEmailTemplateIsHtml;
      }
      set
      {
        SetPropertyValue("AppointmentReminderEmailTemplateIsHtml", ref fAppointmentReminderEmailTemplateIsHtml, value);
      }
    }

    [ModelDefault("Caption", "Appointment Reminder Text Message Template")]
    [DataSourceCriteria("ObjectTypeName = 'ZalnoRo.ExpressApp.Module.Entities.Appointment'")]
    public Template AppointmentReminderSmsTemplate
    {
      get
      {
        return fAppointmentReminderSmsTemplate;
      }
      set
      {
        SetPropertyValue("AppointmentReminderSmsTemplate", ref fAppointmentReminderSmsTemplate, value);
      }
    }

    /// <summary>
    /// Defaults to one day in AfterConstruction.
    /// </summary>
    [ModelDefault("Caption", "Appointment Reminder Time")]
    public TimeSpan AppointmentReminderTimeSpan
    {
      get
      {
        return fAppointmentReminderTimeSpan;
      }
      set
      {
        SetPropertyValue("AppointmentReminderTimeSpan", ref fAppointmentReminderTimeSpan, value);
      }
    }

    /// <summary>
    /// Filtered to Service templates, as are the consent form and follow-up template properties
    /// below.
    /// </summary>
    [ModelDefault("Caption", "Aftercare Instructions Email (Body) Template")]
    [DataSourceCriteria("ObjectTypeName = 'ZalnoRo.ExpressApp.Module.Entities.Service'")]
    public Template AftercareInstructionsEmailTemplate
    {
      get
      {
        return fAftercareInstructionsEmailTemplate;
      }
      set
      {
        SetPropertyValue("AftercareInstructionsEmailTemplate", ref fAftercareInstructionsEmailTemplate, value);
      }
    }

    [ModelDefault("Caption", "Aftercare Instructions Email Template is HTML")]
    public Boolean AftercareInstructionsEmailTemplateIsHtml
    {
      get
      {
        return fAftercareInstructionsEmailTemplateIsHtml;
      }
      set
      {
        SetPropertyValue("AftercareInstructionsEmailTemplateIsHtml", ref fAftercareInstructionsEmailTemplateIsHtml, value);
      }
    }

    /// <summary>
    /// Filtered to Customer templates.
    /// </summary>
    [DataSourceCriteria("ObjectTypeName = 'ZalnoRo.ExpressApp.Module.Entities.Customer'")]
    public Template NewCustomerEmailTemplate
    {
      get
      {
        return fNewCustomerEmailTemplate;
      }
      set
      {
        SetPropertyValue("NewCustomerEmailTemplate", ref fNewCustomerEmailTemplate, value);
      }
    }

    [ModelDefault("Caption", "New Customer Email Template is HTML")]
    public Boolean NewCustomerEmailTemplateIsHtml
    {
      get
      {
        return fNewCustomerEmailTemplateIsHtml;
      }
      set
      {
        SetPropertyValue("NewCustomerEmailTemplateIsHtml", ref fNewCustomerEmailTemplateIsHtml, value);
      }
    }

    [ModelDefault("Caption", "Appointment Cancellation Text Message Template")]
    [DataSourceCriteria("ObjectTypeName = 'ZalnoRo.ExpressApp.Module.Entities.Appointment'")]
    public Template AppointmentCancellationSmsTemplate
    {
      get
      {
        return fAppointmentCancellationSmsTemplate;
      }
      set
      {
        SetPropertyValue("AppointmentCancellationSmsTemplate", ref fAppointmentCancellationSmsTemplate, value);
      }
    }

    [DataSourceCriteria("ObjectTypeName = 'ZalnoRo.ExpressApp.Module.Entities.Service'")]
    public Template ConsentFormCustomerCopyEmailTemplate
    {
      get
      {
        return fConsentFormCustomerCopyEmailTemplate;
      }
      set
      {
        SetPropertyValue("ConsentFormCustomerCopyEmailTemplate", ref fConsentFormCustomerCopyEmailTemplate, value);
      }
    }

    [ModelDefault("Caption", "Consent Form Customer Copy Email Template is HTML")]
    public Boolean ConsentFormCustomerCopyEmailTemplateIsHtml
    {
      get
      {
        return fConsentFormCustomerCopyEmailTemplateIsHtml;
      }
      set
      {
        SetPropertyValue("ConsentFormCustomerCopyEmailTemplateIsHtml", ref fConsentFormCustomerCopyEmailTemplateIsHtml, value);
      }
    }

    [DataSourceCriteria("ObjectTypeName = 'ZalnoRo.ExpressApp.Module.Entities.Service'")]
    public Template ServiceFollowUpEmailTemplate
    {
      get
      {
        return fServiceFollowUpEmailTemplate;
      }
      set
      {
        SetPropertyValue("ServiceFollowUpEmailTemplate", ref fServiceFollowUpEmailTemplate, value);
      }
    }

    [ModelDefault("Caption", "Service Follow Up Email Template is HTML")]
    public Boolean ServiceFollowUpEmailTemplateIsHtml
    {
      get
      {
        return fServiceFollowUpEmailTemplateIsHtml;
      }
      set
      {
        SetPropertyValue("ServiceFollowUpEmailTemplateIsHtml", ref fServiceFollowUpEmailTemplateIsHtml, value);
      }
    }

    [ModelDefault("Caption", "Service Follow Up Text Message Template")]
    [DataSourceCriteria("ObjectTypeName = 'ZalnoRo.ExpressApp.Module.Entities.Service'")]
    public Template ServiceFollowUpSmsTemplate
    {
      get
      {
        return fServiceFollowUpSmsTemplate;
      }
      set
      {
        SetPropertyValue("ServiceFollowUpSmsTemplate", ref fServiceFollowUpSmsTemplate, value);
      }
    }
    
    /// <summary>
    /// Sender address for SMTP mail. It is required on save only when Host is filled in, so options
    /// without SMTP settings can still be saved.
    /// </summary>
    [Size(255)]
    [RuleRequiredField(DefaultContexts.Save, TargetCriteria = "Not IsNullOrEmpty(Host)")]
    public string Email
    {
      get
      {
        return fEmail;
      }
      set
      {
        SetPropertyValue("Email", ref fEmail, value);
      }
    }

    /// <summary>
    /// Display name paired with Email in the From address. It is required under the same Host
    /// condition.
    /// </summary>
    [Size(100)]
    [RuleRequiredField(DefaultContexts.Save, TargetCriteria = "Not IsNullOrEmpty(Host)")]
    public string DisplayName
    {
      get
      {
        return fDisplayName;
      }
      set
      {
        SetPropertyValue("DisplayName", ref fDisplayName, value);
      }
    }

    /// <summary>
    /// SendMessage sends nothing while this is null.
    /// </summary>
    [Size(100)]
    public string Host
    {
      get
      {
        return fHost;
      }
      set
      {
        SetPropertyValue("Host", ref fHost, value);
      }
    }
    /// <summary>
    /// Defaults to 25 in AfterConstruction and is copied to SmtpClient.Port when sending.
    /// </summary>
    public int Port
    {
      get
      {
        return fPort;
      }
      set
      {
        SetPropertyValue("Port",ref fPort, value);
      }
    }

    /// <summary>
    /// Posts the value back at once so the class appearance rule and the required-field rules on
    /// UserName and Password re-evaluate while the user edits.
    /// </summary>
    [ImmediatePostData]
    public Boolean UseAuthentication
    {
      get
      {
        return fUseAuthentication;
      }
      set
      {
        SetPropertyValue("UseAuthentication", ref fUseAuthentication, value);
      }
    }

    /// <summary>
    /// Required on save only while UseAuthentication is true.
    /// </summary>
    [Size(100)]
    [RuleRequiredField(DefaultContexts.Save, TargetCriteria = "UseAuthentication")]
    public string UserName
    {

      get
      {
        return fUserName;
      }
      set
      {
        SetPropertyValue("UserName", ref fUserName, value);
      }
    }

    /// <summary>
    /// Not stored. Each read decrypts StoredPassword and each write encrypts into it, so only the
    /// encrypted form is persisted, and SendMessage gets the plain text through this getter.
    /// </summary>
    [NonPersistent]
    [ModelDefault("IsPassword", "True")]
    [RuleRequiredField(DefaultContexts.Save, TargetCriteria = "UseAuthentication")]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]

    public string Password
    {
      get
      {
        return RENSATIX.Encryption.StringEncryption.Decrypt(StoredPassword, "SmtpPassword", "SmtpPassword");
      }
      set
      {
        // Writes the field directly instead of through SetPropertyValue, so both notifications are
        // raised by hand: StoredPassword so the persisted column is treated as changed, and
        // Password so views that show it refresh.
        fStoredPassword = RENSATIX.Encryption.StringEncryption.Encrypt(value, "SmtpPassword", "SmtpPassword");
        OnChanged(nameof(StoredPassword));
        OnChanged(nameof(Password));
      }
    }

    /// <summary>
    /// Size(-1) maps to an unlimited-length column, which leaves room for the encrypted text. It is
    /// hidden from every view, so users edit the value through Password instead.
    /// </summary>
    [Size(-1)]
    [Browsable(false)]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public string StoredPassword
    {
      get
      {
        return fStoredPassword;
      }
      set
      {
        SetPropertyValue("StoredPassword", ref fStoredPassword, value);
      }
    }

    /// <summary>
    /// Copied to SmtpClient.EnableSsl when sending.
    /// </summary>
    [ModelDefault("Caption", "Use SSL")]
    public Boolean EnableSsl
    {
      get
      {
        return fEnableSsl;
      }
      set
      {
        SetPropertyValue("EnableSsl", ref fEnableSsl, value);
      }
    }

    //Twilio Configuration
    public string TwilioAccountSid
    {
      // While this is null or empty, SendSms returns without sending anything.
      get
      {
        return fTwilioAccountSid;
      }
      set
      {
        SetPropertyValue("TwilioAccountSid", ref fTwilioAccountSid, value);
      }
    }

    //SendGrid Configuration
    [Size(256)]
    [ModelDefault("IsPassword", "True")]
    public string SendGridApiKey
    {
      get
      {
        return fSendGridApiKey;
      }
      set
      {
        SetPropertyValue("SendGridApiKey", ref fSendGridApiKey, value);
      }
    }

    //Twilio Configuration
    [ModelDefault("IsPassword", "True")]
    public string TwilioAuthToken
    {
      // Passed with the account SID to TwilioClient.Init on every SendSms call.
      get
      {
        return fTwilioAuthToken;
      }
      set
      {
        SetPropertyValue("TwilioAuthToken", ref fTwilioAuthToken, value);
      }
    }

    //Twilio Configuration
    public string TwilioPhoneNumber
    {
      // Used as the From number of every text sent by SendSms.
      get
      {
        return fTwilioPhoneNumber;
      }
      set
      {
        SetPropertyValue("TwilioPhoneNumber", ref fTwilioPhoneNumber, value);
      }
    }

    /// <summary>
    /// XPO calls this only for newly created objects, not when it loads saved ones, so the defaults
    /// below never overwrite stored settings.
    /// </summary>
    public override void AfterConstruction()
    {
      base.AfterConstruction();

      // Each template is found by its exact Name in this session. FindObject returns null when no
      // template has that name, which leaves that property empty.
      AppointmentConfirmationEmailTemplate = Session.FindObject<Template>(new BinaryOperator("Name", "Appointment Confirmation Email (RENSATIX)"));
      AppointmentConfirmationSmsTemplate = Session.FindObject<Template>(new BinaryOperator("Name", "Appointment Confirmation Text Message (RENSATIX)"));
      AppointmentReminderEmailTemplate = Session.FindObject<Template>(new BinaryOperator("Name", "Appointment Reminder Email (RENSATIX)"));
      AppointmentReminderSmsTemplate = Session.FindObject<Template>(new BinaryOperator("Name", "Appointment Reminder Text Message (RENSATIX)"));
      AftercareInstructionsEmailTemplate = Session.FindObject<Template>(new BinaryOperator("Name", "Aftercare Instructions Email Body (RENSATIX)"));
      AppointmentCancellationSmsTemplate = Session.FindObject<Template>(new BinaryOperator("Name", "Appointment Cancellation Text Message (RENSATIX)"));
      ConsentFormCustomerCopyEmailTemplate = Session.FindObject<Template>(new BinaryOperator("Name", "Consent Form Customer Copy Email Body (RENSATIX)"));
      ServiceFollowUpEmailTemplate = Session.FindObject<Template>(new BinaryOperator("Name", "Service Follow Up Email (RENSATIX)"));
      ServiceFollowUpSmsTemplate = Session.FindObject<Template>(new BinaryOperator("Name", "Service Follow Up Text Message (RENSATIX)"));
      NewCustomerEmailTemplate = Session.FindObject<Template>(new BinaryOperator("Name", "New Customer Email (RENSATIX)"));

      // Sets a reminder lead time of one day (1 day, 0 hours, 0 minutes, 0 seconds) and the
      // standard SMTP port of 25.
      this.AppointmentReminderTimeSpan = new TimeSpan(1, 0, 0, 0);
      this.Port = 25;
    }

    /// <summary>
    /// Convenience overload that sends a plain-text body with no attachment and keeps the full
    /// overload's default of writing a SystemMessage on failure.
    /// </summary>
    public void SendMessage(string toAddress, string subject, string body)
    {
      SendMessage(toAddress, subject, body, false, null, null);
    }

    /// <summary>
    /// Same as above, with the caller choosing whether the body is HTML.
    /// </summary>
    public void SendMessage(string toAddress, string subject, string body, Boolean isBodyHtml)
    {
      SendMessage(toAddress, subject, body, isBodyHtml, null, null);
    }

    public void SendEmail(string toAddress, string subject, string body, string htmlBody)
    {
      if (String.IsNullOrEmpty(fSendGridApiKey))
        return;

      var client = new SendGrid.SendGridClient(fSendGridApiKey);
      var sendFrom = new SendGrid.Helpers.Mail.EmailAddress(this.Email, this.DisplayName);
      var sendTo = new SendGrid.Helpers.Mail.EmailAddress(toAddress);
    }

    /// <summary>
    /// Sends one text message through Twilio from TwilioPhoneNumber to the given number.
    /// </summary>
    public void SendSms(string to, string body, Boolean writeSystemMessage = true)
    {
      // A missing account SID means text messaging is not configured, so the method returns
      // silently without raising an error.
      if (String.IsNullOrEmpty(this.TwilioAccountSid))
        return;

      try
      {
        // TwilioClient.Init configures a static, process-wide client. It is called on every send
        // with this object's SID and token, so options belonging to different locations can each
        // send with their own account.
        TwilioClient.Init(this.TwilioAccountSid, this.TwilioAuthToken);

        var to2 = new PhoneNumber(to);
        var from = new PhoneNumber(fTwilioPhoneNumber);
        var message = MessageResource.Create(to: to2, from: from, body: body);
      }
      catch (Exception e)
      {
        // When writeSystemMessage is true (the default), the failure is recorded as an error
        // SystemMessage, with this object's type, key and detail view id passed along. In either
        // case the exception is rethrown to the caller.
        if (writeSystemMessage)
        {
          StringBuilder errorMessage = new StringBuilder();
          errorMessage.AppendLine($"There was an error attempting to send Twilio message to {to}. You may find more detailed information in your logs on the Twilio website.");
          SystemMessage.CreateSystemMessage(Session.DataLayer, e, SystemMessageType.Error, null, "Twilio", errorMessage.ToString(), this.GetType().ToString(), ZalnoRoTask.GetTargetObjectKeyString(Oid), "WorkflowOptions_DetailView", null, null, 1);
        }
        throw (e);
      }
    }

    /// <summary>
    /// Builds a client from the stored SMTP settings and a message from Email and DisplayName to
    /// toAddress, optionally adds an attachment, then sends once with no retry.
    /// </summary>
    public void SendMessage(string toAddress, string subject, string body, Boolean isBodyHtml, MemoryStream attachmentStream, string attachmentFileName, Boolean writeSystemMessage = true)
    {
      // No Host means SMTP is not configured, so nothing is sent and no error is raised.
      if (this.Host == null)
        return;

      using (SmtpClient madMailClient = new SmtpClient())
      {
        madMailClient.Host = this.Host;
        madMailClient.Port = this.Port;
        // When UseAuthentication is false, the client uses default credentials. When it is true,
        // explicit credentials are built from UserName and the decrypted Password.
        madMailClient.UseDefaultCredentials = !this.UseAuthentication;
        madMailClient.EnableSsl = this.EnableSsl;
        if (!madMailClient.UseDefaultCredentials)
          madMailClient.Credentials = new NetworkCredential(this.UserName, this.Password);

        // The recipient's display name is the address itself. Disposing the message at the end of
        // this block also disposes its attachments, and with them the caller's attachmentStream.
        using (MailMessage madMailMessage = new MailMessage(new MailAddress(this.fEmail, this.DisplayName), new MailAddress(toAddress, toAddress)))
        {
          madMailMessage.Subject = subject;
          madMailMessage.Body = body;
          madMailMessage.IsBodyHtml = isBodyHtml;

          // An attachment is added only when the stream is non-null and non-empty and a file name
          // is given. Otherwise the mail is sent without one.
          if (attachmentStream != null && attachmentStream.Length > 0 && !String.IsNullOrEmpty(attachmentFileName))
            madMailMessage.Attachments.Add(new Attachment(attachmentStream, attachmentFileName));

          try
          {
            madMailClient.Send(madMailMessage);
            return;
          }
          catch (SmtpException e)
          {
            // SMTP errors get a message that tells the user to check the password and other SMTP
            // settings in these options. Both catch branches rethrow after logging.
            if (writeSystemMessage)
            {
              StringBuilder errorMessage = new StringBuilder();
              errorMessage.AppendLine($"The mail server for {this.Email} returned an error when attempting to send an email to {toAddress} with subject {subject}. Typically this is the result of a password change, or communication error with the server. Go to your Virtual Receptionist Options and verify your password and other SMTP settings.");
              SystemMessage.CreateSystemMessage(Session.DataLayer, e, SystemMessageType.Error, null, "SMTP", errorMessage.ToString(), this.GetType().ToString(), ZalnoRoTask.GetTargetObjectKeyString(Oid), "WorkflowOptions_DetailView", null, null, 1);
            }
            throw (e);
          }
          catch (Exception e)
          {
            // Any other exception from Send gets a shorter, generic message.
            if (writeSystemMessage)
            {
              StringBuilder errorMessage = new StringBuilder();
              errorMessage.AppendLine($"Failed to send an email from {this.Email} to {toAddress} with subject {subject}.");
              SystemMessage.CreateSystemMessage(Session.DataLayer, e, SystemMessageType.Error, null, "SMTP", errorMessage.ToString(), this.GetType().ToString(), ZalnoRoTask.GetTargetObjectKeyString(Oid), "WorkflowOptions_DetailView", null, null, 1);
            }
            throw (e);
          }
        }
      }
    }
  }
}
