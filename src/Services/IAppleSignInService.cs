/*
 * Declares Apple sign-in: an availability flag, a credential-state lookup by user id, and a
 * sign-in that yields an AppleAccount.
 */
using System.Threading.Tasks;
using LORRIFEN.Models;

namespace LORRIFEN.Services
{
    public interface IAppleSignInService
    {
        bool IsAvailable { get; }

        System.Threading.Tasks.Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId);

        System.Threading.Tasks.Task<AppleAccount> SignInAsync();
    }
}
