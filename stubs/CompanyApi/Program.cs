// Stand-in for the company's API hosts (intranet-api, portal-api, mobileapi, fleetapi) and its
// WordPress site, served on one loopback address as ../shared/api.md describes. Its data comes from
// seed.json; what the app changes is kept in memory for the run. Sign-in is a plain stand-in: a
// password check against the seed data, and random tokens.
namespace CompanyApi;

public static class Program
{
    public static void Main(string[] args) => CompanyApiServer.Build(args).Run();
}
