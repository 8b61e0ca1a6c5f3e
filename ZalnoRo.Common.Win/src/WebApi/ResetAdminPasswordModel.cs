namespace ZalnoRo.Common.Win.WebApi
{
    /// <summary>
    /// Body of POST /resetpassword: the account whose administrator password is reset.
    /// </summary>
    public class ResetAdminPasswordModel
    {
        public ResetAdminPasswordModel(string email)
        {
            Email = email;
        }

        public string Email { get; set; }
    }
}
