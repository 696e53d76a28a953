/*
 * Turns failed validations into one ValidationException, and does nothing when every test passes
 * or the sequence is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bobcat.Shared.Validation
{
    static class ValidationExtensions
    {
        public static void ThrowFailures(this IEnumerable<Validation> validations)
        {
            // ToArray runs each test exactly once, so the check and the message use the same
            // results.
            var failures = Validation.Run(validations).ToArray();
            if (failures.Any())
            {
                // A header line plus one line per failure, joined with Environment.NewLine, such
                // as "* Member `fileSize` does not comply with rule `Must be positive`".
                throw new ValidationException(
                    string.Join(
                        Environment.NewLine,
                        new[]
                        {
                            "The following validations failed:"
                        }.Concat(
                            failures.Select(
                                val =>
                                    $"* Member `{val.MemberName}` does not comply with rule `{val.Rule}`"
                                )
                            )
                        )
                    );
            }
        }
    }
}
