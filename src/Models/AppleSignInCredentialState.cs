/*
 * Lists the four credential states that IAppleSignInService.GetCredentialStateAsync can return.
 */
namespace LORRIFEN.Models
{
    public enum AppleSignInCredentialState
    {
        Authorized,
        Revoked,
        NotFound,
        Unknown
    }
}
