using System;

namespace LORRIFEN.Services
{
    /// <summary>
    /// Every API address the app names goes through here. When LORRIFEN_API_SERVER is set, the
    /// address becomes the same path and query on that server; unset, it stays as written.
    /// </summary>
    public static class ApiAddress
    {
        public static string Resolve(string address)
        {
            var server = Environment.GetEnvironmentVariable("LORRIFEN_API_SERVER");
            if (string.IsNullOrEmpty(server))
                return address;
            return server.TrimEnd('/') + new Uri(address).PathAndQuery;
        }
    }
}
