// Replaces Bybit.Net's BybitEnvironment and BybitRestOptions (package not served here).
namespace Bybit.Net
{
    public class BybitEnvironment
    {
        public string Name { get; }
        public string RestClientAddress { get; }

        private BybitEnvironment(string name, string restAddress) => (Name, RestClientAddress) = (name, restAddress);

        public static BybitEnvironment Testnet { get; } = new("testnet", "https://api-testnet.bybit.com");

        /// <summary>Any base address; the client appends /v5/... to it.</summary>
        public static BybitEnvironment CreateCustom(string name, string restAddress) => new(name, restAddress);
    }
}

namespace Bybit.Net.Objects.Options
{
    public class BybitRestOptions
    {
        public BybitEnvironment Environment { get; set; } = BybitEnvironment.Testnet;
        public CryptoExchange.Net.Authentication.ApiCredentials? ApiCredentials { get; set; }
    }
}
