/*
 * Pairs a boolean check of IOptions with an ErrorMessage property.
 */
namespace Bobcat.Shared.Validation
{
    internal interface IOptionsValidator
    {
        bool Validate(IOptions options);

        string ErrorMessage { get; }
    }
}
