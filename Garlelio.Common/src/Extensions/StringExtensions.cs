using System.Net.Mail;

namespace Garlelio.Common.Extensions;

public static class StringExtensions
{
    /// <summary>
    /// Trims the address and lower-cases it.
    /// </summary>
    public static string NormalizeEmail(this string email)
        => email?.Trim().ToLowerInvariant() ?? string.Empty;

    /// <summary>
    /// True for a single address of the form local@domain.tld (no display name, no spaces).
    /// </summary>
    public static bool IsEmailValid(this string email)
    {
        if (string.IsNullOrWhiteSpace(email) || email.Any(char.IsWhiteSpace))
            return false;

        if (!MailAddress.TryCreate(email, out var address) || address.Address != email)
            return false;

        var dot = address.Host.LastIndexOf('.');
        return dot > 0 && dot < address.Host.Length - 1;
    }
}
