/*
 * Pairs a member name and rule text with a deferred test that ThrowFailures evaluates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bobcat.Shared.Validation
{
    class Validation
    {
        public Validation(string memberName, string rule, Func<bool> test)
        {
            MemberName = memberName;
            Rule = rule;
            Test = test;
        }

        public string MemberName { get; }

        public string Rule { get; }

        public Func<bool> Test { get; }
        
        /// <summary>
        /// Lazy: tests run only as the result is enumerated, and again on every enumeration; an
        /// item is returned when its test yields false.
        /// </summary>
        public static IEnumerable<Validation> Run(IEnumerable<Validation> validations)
        {
            return validations.Where(val => !val.Test());
        }
    }
}
