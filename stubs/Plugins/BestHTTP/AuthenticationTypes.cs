// Stand-in for the BestHTTP plug-in (not its code): the authentication kinds that src/BestHTTP/Authentication/
// Credentials.cs (a BestHTTP file kept in src) refers to.
namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes { Unknown }
}
