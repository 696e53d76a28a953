/*
 * Factory methods for common rules. Each captures its value in a closure, so nothing is checked
 * until the Validation is run, and the rule text becomes part of any failure message.
 */
using System;

namespace Bobcat.Shared.Validation
{
    static class Validations
    {
        /// <summary>
        /// new Version() is 0.0, so the rule text reads "Must be greater than 0.0".
        /// </summary>
        private static readonly Version _defaultVersion = new Version();

        public static Validation NotNull(string memberName, object value)
        {
            return new Validation(
                memberName,
                "Cannot be null",
                () => value != null);
        }

        public static Validation NotNullOrWhitespace(string memberName, string value)
        {
            return new Validation(
                memberName,
                "Cannot be null, empty, or composed entirely of whitespace",
                () => !string.IsNullOrWhiteSpace(value));
        }

        /// <summary>
        /// Uses Version's comparison operators, so 0.0 fails while 0.0.1 and 1.0 pass.
        /// </summary>
        public static Validation GreaterThanDefault(string memberName, Version value)
        {
            return new Validation(
                memberName,
                $"Must be greater than {_defaultVersion}",
                () => value > _defaultVersion);
        }

        /// <summary>
        /// Zero and negative values fail, and 1 is the smallest passing value.
        /// </summary>
        public static Validation Positive(string memberName, long value)
        {
            return new Validation(
                memberName,
                "Must be positive",
                () => value > 0);
        }
    }
}
