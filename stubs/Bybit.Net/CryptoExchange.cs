// Replaces CryptoExchange.Net's ApiCredentials and call results (package not served here).
namespace CryptoExchange.Net.Authentication
{
    public class ApiCredentials(string key, string secret)
    {
        public string Key { get; } = key;
        public string Secret { get; } = secret;
    }
}

namespace CryptoExchange.Net.Objects
{
    /// <summary>Code and text of a failed call; for an exchange error, its retCode and retMsg.</summary>
    public record Error(int? Code, string Message);

    public class WebCallResult(Error? error)
    {
        public Error? Error { get; } = error;
        public bool Success => Error == null;
    }

    public class WebCallResult<T> : WebCallResult
    {
        public T Data { get; } = default!;
        public WebCallResult(T data) : base(null) => Data = data;
        public WebCallResult(Error error) : base(error) { }
    }
}
