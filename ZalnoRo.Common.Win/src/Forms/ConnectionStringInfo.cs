namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// A named database connection the program can start with.
    /// </summary>
    public class ConnectionStringInfo
    {
        public string Name { get; set; }
        public string ConnectionString { get; set; }
    }
}
