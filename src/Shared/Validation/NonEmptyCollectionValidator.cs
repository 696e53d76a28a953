/*
 * Passes when the collection read from the state has at least one element; a null selector means
 * an empty collection, so validation always fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bobcat.Shared.Contexts;

namespace Bobcat.Shared.Validation
{
    class NonEmptyCollectionValidator<TState, T> : IStateValidator<TState>
        where TState : State
    {
        private readonly Func<TState, IEnumerable<T>> _getCollection;
        private readonly string _identifier;

        public NonEmptyCollectionValidator(Func<TState, IEnumerable<T>> getCollection, string identifier)
        {
            _getCollection = getCollection ?? (st => Enumerable.Empty<T>());
            _identifier = identifier;
        }

        public bool Validate(TState state)
        {
            // Any throws ArgumentNullException if the selector itself returns null.
            return _getCollection(state).Any();
        }

        public string GetFailureMessage(TState state)
        {
            return $"{_identifier} cannot be empty";
        }
    }
}
