namespace PELDERIX.PrintAgent3.Models
{
    /// <summary>
    /// One entry of the service's event log.
    /// </summary>
    public class EventMessage
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// The service's proxy settings.
    /// </summary>
    public class Settings
    {
        public bool HasProxy { get; set; }
        public string ProxyServer { get; set; }
        public string ProxyPort { get; set; }
        public string ProxyUsername { get; set; }
        public string ProxyPassword { get; set; }
        public string ProxyDomain { get; set; }
    }

    public class ProxyCheckResult
    {
        public string Details { get; set; }
    }
}
