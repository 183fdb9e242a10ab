/*
 * Creates random eight-character session IDs of letters and digits, drawing each character from a
 * cryptographic random source.
 */
namespace Garlelio.Core.ToolkitBase.Hub
{
    using System.Linq;
    using System.Security.Cryptography;

    public static class SessionExtensions
    {
        public static string GenerateSessionId()
        {
            var chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            // Each of the eight alphabet copies yields one uniformly drawn character, because
            // GetInt32 returns an index from zero up to the length minus one.
            return new string(Enumerable.Repeat(chars, 8)
                .Select(s => s[RandomNumberGenerator.GetInt32(s.Length)]).ToArray());
        }
    }
}
