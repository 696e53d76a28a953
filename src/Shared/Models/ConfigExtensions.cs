/*
 * Provides copy-with-one-change helpers for Config, and each method builds a new Config from the
 * original's values with one field replaced. Because the copy goes through the Config constructor,
 * a null or whitespace replacement throws ValidationException, and the original instance is left
 * as it was.
 */
namespace Bobcat.Shared.Models {
    internal static class ConfigExtensions
    {
        public static Config WithAppName(this Config config, string appName)
        {
            return new Config(config.ReleasesFileSourceLocation, config.Company, config.Product, appName);
        }

        public static Config WithCompany(this Config config, string company)
        {
            return new Config(config.ReleasesFileSourceLocation, company, config.Product, config.AppName);
        }

        public static Config WithProduct(this Config config, string product)
        {
            return new Config(config.ReleasesFileSourceLocation, config.Company, product, config.AppName);
        }

        public static Config WithReleasesFileSourceLocation(this Config config, string releasesFileSourceLocation)
        {
            return new Config(releasesFileSourceLocation, config.Company, config.Product, config.AppName);
        }
    }
}
