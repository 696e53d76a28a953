/*
 * Passes when the collection read from the state has at least one element; the failure message
 * names it by the identifier given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bobcat.Shared.Contexts;

namespace Bobcat.Shared.Validation
{
    internal class NonEmptyCollectionValidator<TState, T> : IStateValidator<TState>
        where TState : State
    {
        #region Fields

        private readonly Func<TState, IEnumerable<T>> _getCollection;
        private readonly string _identifier; 

        #endregion

        #region Constructors

        public NonEmptyCollectionValidator(Func<TState, IEnumerable<T>> getCollection,
                                           string identifier)
        {
            // A null delegate yields an empty sequence, so Validate then always fails.
            _getCollection = getCollection ?? (_ => Enumerable.Empty<T>());
            _identifier = identifier;
        } 

        #endregion

        #region Methods

        public bool Validate(TState state)
        {
            // Any stops at the first element, so a lazy source is only partly enumerated.
            return _getCollection(state).Any();
        }

        public string GetFailureMessage(TState state)
        {
            return $"{_identifier} cannot be empty";
        } 

        #endregion
    }
}
