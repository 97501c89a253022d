/*
 * Password helpers that each return false for null, feeding GetPasswordStrength. That method adds
 * one point per rule met and casts the clamped score directly onto PasswordStrength.
 */
using System.Linq;

namespace Pelberia.Mobile
{
    public static class PasswordCheck
    {
        /// <summary>
        /// The values run from 1 to 5, so a score converts by a plain cast.
        /// </summary>
        public enum PasswordStrength
        {
            VeryWeak = 1,
            Weak,
            Medium,
            Strong,
            VeryStrong
        }

        public static bool HasMinimumLength(string password, int minLength) => password != null && password.Length >= minLength;

        public static bool HasDigit(string password) => password != null && password.Any(char.IsDigit);

        public static bool HasUpperCaseLetter(string password) => password != null && password.Any(char.IsUpper);

        public static bool HasLowerCaseLetter(string password) => password != null && password.Any(char.IsLower);

        // Un point par critère rempli: 8 caractères, 12 caractères, chiffre, majuscule et minuscule, symbole.
        public static PasswordStrength GetPasswordStrength(string password)
        {
            int score = 0;
            if (HasMinimumLength(password, 8)) score++;
            if (HasMinimumLength(password, 12)) score++;
            if (HasDigit(password)) score++;
            // Upper and lower case together earn one point, not two.
            if (HasUpperCaseLetter(password) && HasLowerCaseLetter(password)) score++;
            // Any character that is neither a letter nor a digit counts, spaces included.
            if (password != null && password.Any(c => !char.IsLetterOrDigit(c))) score++;

            // The clamp makes a null or empty password, which scores 0, VeryWeak. For example,
            // "abcdefgh1" scores 2 (8 or more chars plus a digit) and comes out Weak.
            return (PasswordStrength)System.Math.Max(1, System.Math.Min(score, 5));
        }
    }
}
