/*
 * Text helper that strips accents through Unicode decomposition.
 */
using System.Globalization;
using System.Linq;
using System.Text;

namespace Pelberia.Mobile
{
    public static class StringHelper
    {
        // Retire les accents : "Éloïse" -> "Eloise".
        public static string RemoveDiacritics(string text)
        {
            // FormD splits "É" into "E" plus a combining mark, which is then dropped, and FormC
            // recomposes the rest. The text must not be null.
            var chars = text.Normalize(NormalizationForm.FormD).Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark);
            return new string(chars.ToArray()).Normalize(NormalizationForm.FormC);
        }
    }
}
