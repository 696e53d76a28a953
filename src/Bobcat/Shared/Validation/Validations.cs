/*
 * Builds deferred, named checks. Each Validation pairs a member name and rule text with a test
 * delegate, and Validations creates common checks that capture the value to test. ThrowFailures
 * runs a batch of checks and throws a single ValidationException that lists every failed one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bobcat.Shared.Validation
{
    internal class Validation
    {
        #region Constructors

        public Validation(string memberName, string rule, Func<bool> test)
        {
            MemberName = memberName;
            Rule = rule;
            Test = test;
        } 
        #endregion

        #region Properties

        public string MemberName { get; }
        public string Rule { get; }
        public Func<bool> Test { get; } 

        #endregion

        #region Funcs

        public static IEnumerable<Validation> Run(IEnumerable<Validation> validations)
        {
            // Lazy: tests run only when the result is enumerated, and run again on each
            // re-enumeration.
            return validations.Where(val => !val.Test());
        } 

        #endregion
    }

    internal static class Validations
    {
        #region Funcs

        public static Validation NotNull(string memberName, object value)
        {
            // The value is captured when the Validation is built; the test only compares it later.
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
        /// new Version() prints as 0.0, so 1.0 or 0.0.1 pass while 0.0 fails, and a null value also
        /// fails because the comparison returns false.
        /// </summary>
        private static readonly Version _defaultVersion = new Version();
        public static Validation GreaterThanDefault(string memberName, Version value)
        {
            return new Validation(
                memberName,
                $"Must be greater than {_defaultVersion}",
                () => value > _defaultVersion);
        }

        /// <summary>
        /// Zero and negatives fail; for example, 0 does not pass.
        /// </summary>
        public static Validation Positive(string memberName, long value)
        {
            return new Validation(
                memberName, 
                "Must be positive", 
                () => value > 0);
        }
        #endregion
    }

    internal static class ValidationExtensions
    {
        #region Funcs

        public static void ThrowFailures(this IEnumerable<Validation> validations)
        {
            // ToArray runs each test exactly once, so the Any check and the message see the same
            // results.
            var runResults = Validation.Run(validations).ToArray();

            // The message is a header line followed by one bullet per failed check, joined with
            // Environment.NewLine.
            if (runResults.Any())
                throw new ValidationException(string.Join(Environment.NewLine, new[] { "The following validations failed:" }
                .Concat(runResults.Select(val => $"* Member `{val.MemberName}` does not comply with rule `{val.Rule}`"))));
        }

        #endregion
    }
}
