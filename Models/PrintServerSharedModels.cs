namespace PrintServerSharedModels
{
    /// <summary>
    /// The print agent as the print site knows it.
    /// </summary>
    public class PrintAgent
    {
        public string SiteName { get; set; }
    }

    public class PrintJob
    {
    }
}
