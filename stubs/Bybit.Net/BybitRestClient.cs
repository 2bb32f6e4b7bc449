// Replaces Bybit.Net's BybitRestClient and its V5 API parts (package not served here): real calls to
// Bybit's public v5 REST API, market data unsigned, account/position/order calls signed (HMAC-SHA256).
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Bybit.Net.Enums;
using Bybit.Net.Objects.Models.V5;
using Bybit.Net.Objects.Options;
using CryptoExchange.Net.Authentication;
using CryptoExchange.Net.Objects;

namespace Bybit.Net.Clients;

public class BybitRestClient
{
    public BybitRestClientApi V5Api { get; }

    public BybitRestClient(Action<BybitRestOptions> optionsDelegate)
    {
        var options = new BybitRestOptions();
        optionsDelegate(options);
        V5Api = new BybitRestClientApi(options.Environment.RestClientAddress.TrimEnd('/'), options.ApiCredentials);
    }
}

public class BybitRestClientApi
{
    private const string RecvWindow = "5000";
    private static readonly HttpClient Http = new();
    private static readonly JsonSerializerOptions Json = new()
    {
        PropertyNameCaseInsensitive = true,
        Converters =
        {
            new JsonStringEnumConverter(), new DecimalConverter(), new MillisecondsConverter(),
            new RowConverter<BybitKline>(r => new() { StartTime = DateTime.UnixEpoch.AddMilliseconds(long.Parse(r[0])), OpenPrice = Number(r[1]), HighPrice = Number(r[2]), LowPrice = Number(r[3]), ClosePrice = Number(r[4]), Volume = Number(r[5]), QuoteVolume = Number(r[6]) }),
            new RowConverter<BybitOrderbookEntry>(r => new() { Price = Number(r[0]), Quantity = Number(r[1]) }),
        }
    };

    private readonly string _address;
    private readonly ApiCredentials? _credentials;

    public BybitRestClientApiAccount Account { get; }
    public BybitRestClientApiTrading Trading { get; }
    public BybitRestClientApiExchangeData ExchangeData { get; }

    internal BybitRestClientApi(string address, ApiCredentials? credentials)
    {
        (_address, _credentials) = (address, credentials);
        (Account, Trading, ExchangeData) = (new(this), new(this), new(this));
    }

    /// <summary>
    /// Sends GET parameters as the query string, others as a JSON body; null parameters are left out.
    /// A signed call signs timestamp + key + recv window + (query string | body).
    /// </summary>
    internal async Task<WebCallResult<T>> SendAsync<T>(HttpMethod method, string path, bool signed, params (string Key, object? Value)[] parameters)
    {
        var given = parameters.Where(p => p.Value != null).ToList();
        var query = method == HttpMethod.Get ? string.Join("&", given.Select(p => $"{p.Key}={Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)!)}")) : "";
        var body = method == HttpMethod.Get ? "" : JsonSerializer.Serialize(given.ToDictionary(p => p.Key, p => p.Value));
        using var request = new HttpRequestMessage(method, _address + path + (query.Length > 0 ? "?" + query : ""));
        if (method != HttpMethod.Get)
            request.Content = new StringContent(body, Encoding.UTF8, "application/json");
        if (signed)
        {
            if (_credentials == null)
                return new(new Error(null, "No credentials provided for a private endpoint"));
            var timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(CultureInfo.InvariantCulture);
            var sign = HMACSHA256.HashData(Encoding.UTF8.GetBytes(_credentials.Secret), Encoding.UTF8.GetBytes(timestamp + _credentials.Key + RecvWindow + query + body));
            request.Headers.Add("X-BAPI-API-KEY", _credentials.Key);
            request.Headers.Add("X-BAPI-TIMESTAMP", timestamp);
            request.Headers.Add("X-BAPI-SIGN", Convert.ToHexStringLower(sign));
            request.Headers.Add("X-BAPI-RECV-WINDOW", RecvWindow);
        }
        try
        {
            using var response = await Http.SendAsync(request);
            var text = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode && !text.TrimStart().StartsWith('{'))
                return new(new Error((int)response.StatusCode, $"{(int)response.StatusCode} {response.ReasonPhrase}"));
            var reply = JsonSerializer.Deserialize<Reply<T>>(text, Json)!;
            return reply.RetCode == 0 ? new(reply.Result) : new(new Error(reply.RetCode, reply.RetMsg));
        }
        catch (Exception ex) when (ex is HttpRequestException or JsonException or TaskCanceledException)
        {
            return new(new Error(null, ex.Message));
        }
    }

    internal static long? Milliseconds(DateTime? time) => time == null ? null : (long)(time.Value.ToUniversalTime() - DateTime.UnixEpoch).TotalMilliseconds;

    private static decimal Number(string text) => decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;

    private sealed class Reply<T>
    {
        public int RetCode { get; set; }
        public string RetMsg { get; set; } = "";
        public T Result { get; set; } = default!;
    }

    /// <summary>v5 sends numbers as strings, "" when unset.</summary>
    private sealed class DecimalConverter : JsonConverter<decimal>
    {
        public override decimal Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options) =>
            reader.TokenType == JsonTokenType.String ? Number(reader.GetString()!) : reader.GetDecimal();
        public override void Write(Utf8JsonWriter writer, decimal value, JsonSerializerOptions options) => writer.WriteNumberValue(value);
    }

    /// <summary>v5 times are milliseconds since 1970, as string or number.</summary>
    private sealed class MillisecondsConverter : JsonConverter<DateTime>
    {
        public override DateTime Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options) =>
            DateTime.UnixEpoch.AddMilliseconds(reader.TokenType == JsonTokenType.String ? (long)Number(reader.GetString()!) : reader.GetInt64());
        public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options) => throw new NotSupportedException();
    }

    /// <summary>Rows the API sends as arrays of strings (candles, order book levels).</summary>
    private sealed class RowConverter<TRow>(Func<string[], TRow> make) : JsonConverter<TRow>
    {
        public override TRow Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options) => make(JsonSerializer.Deserialize<string[]>(ref reader)!);
        public override void Write(Utf8JsonWriter writer, TRow value, JsonSerializerOptions options) => throw new NotSupportedException();
    }
}

public class BybitRestClientApiExchangeData(BybitRestClientApi api)
{
    public Task<WebCallResult<BybitResponse<BybitSpotTicker>>> GetSpotTickersAsync(string? symbol = null) =>
        api.SendAsync<BybitResponse<BybitSpotTicker>>(HttpMethod.Get, "/v5/market/tickers", false, ("category", "spot"), ("symbol", symbol));

    public Task<WebCallResult<BybitResponse<BybitLinearInverseTicker>>> GetLinearInverseTickersAsync(Category category, string? symbol = null) =>
        api.SendAsync<BybitResponse<BybitLinearInverseTicker>>(HttpMethod.Get, "/v5/market/tickers", false, ("category", Name(category)), ("symbol", symbol));

    /// <summary>The list comes as the API sends it: newest candle first.</summary>
    public Task<WebCallResult<BybitResponse<BybitKline>>> GetKlinesAsync(Category category, string symbol, KlineInterval interval, DateTime? startTime = null, DateTime? endTime = null, int? limit = null) =>
        api.SendAsync<BybitResponse<BybitKline>>(HttpMethod.Get, "/v5/market/kline", false, ("category", Name(category)), ("symbol", symbol),
            ("interval", (int)interval < 86400 ? ((int)interval / 60).ToString() : "D"), ("start", BybitRestClientApi.Milliseconds(startTime)), ("end", BybitRestClientApi.Milliseconds(endTime)), ("limit", limit));

    public Task<WebCallResult<BybitOrderbook>> GetOrderbookAsync(Category category, string symbol, int? limit = null) =>
        api.SendAsync<BybitOrderbook>(HttpMethod.Get, "/v5/market/orderbook", false, ("category", Name(category)), ("symbol", symbol), ("limit", limit));

    public Task<WebCallResult<BybitResponse<BybitFundingHistory>>> GetFundingRateHistoryAsync(Category category, string symbol, DateTime? startTime = null, DateTime? endTime = null, int? limit = null) =>
        api.SendAsync<BybitResponse<BybitFundingHistory>>(HttpMethod.Get, "/v5/market/funding/history", false, ("category", Name(category)), ("symbol", symbol),
            ("startTime", BybitRestClientApi.Milliseconds(startTime)), ("endTime", BybitRestClientApi.Milliseconds(endTime)), ("limit", limit));

    public Task<WebCallResult<BybitResponse<BybitLongShortRatio>>> GetLongShortRatioAsync(Category category, string symbol, DataPeriod period, DateTime? startTime = null, DateTime? endTime = null, int? limit = null) =>
        api.SendAsync<BybitResponse<BybitLongShortRatio>>(HttpMethod.Get, "/v5/market/account-ratio", false, ("category", Name(category)), ("symbol", symbol),
            ("period", (int)period switch { < 3600 => $"{(int)period / 60}min", < 86400 => $"{(int)period / 3600}h", _ => $"{(int)period / 86400}d" }),
            ("startTime", BybitRestClientApi.Milliseconds(startTime)), ("endTime", BybitRestClientApi.Milliseconds(endTime)), ("limit", limit));

    public Task<WebCallResult<BybitResponse<BybitTrade>>> GetTradeHistoryAsync(Category category, string symbol, string? baseAsset = null, string? optionType = null, int? limit = null) =>
        api.SendAsync<BybitResponse<BybitTrade>>(HttpMethod.Get, "/v5/market/recent-trade", false, ("category", Name(category)), ("symbol", symbol),
            ("baseCoin", baseAsset), ("optionType", optionType), ("limit", limit));

    internal static string Name(Category category) => category.ToString().ToLowerInvariant();
}

public class BybitRestClientApiAccount(BybitRestClientApi api)
{
    public Task<WebCallResult<BybitResponse<BybitBalance>>> GetBalancesAsync(AccountType accountType) =>
        api.SendAsync<BybitResponse<BybitBalance>>(HttpMethod.Get, "/v5/account/wallet-balance", true, ("accountType", accountType.ToString().ToUpperInvariant()));

    public async Task<WebCallResult> SetLeverageAsync(Category category, string symbol, decimal buyLeverage, decimal sellLeverage) =>
        await api.SendAsync<JsonElement>(HttpMethod.Post, "/v5/position/set-leverage", true, ("category", BybitRestClientApiExchangeData.Name(category)), ("symbol", symbol),
            ("buyLeverage", buyLeverage.ToString(CultureInfo.InvariantCulture)), ("sellLeverage", sellLeverage.ToString(CultureInfo.InvariantCulture)));
}

public class BybitRestClientApiTrading(BybitRestClientApi api)
{
    private static string Name(Category category) => BybitRestClientApiExchangeData.Name(category);

    public Task<WebCallResult<BybitResponse<BybitPosition>>> GetPositionsAsync(Category category, string? symbol = null) =>
        api.SendAsync<BybitResponse<BybitPosition>>(HttpMethod.Get, "/v5/position/list", true, ("category", Name(category)), ("symbol", symbol));

    /// <summary>
    /// Sends only category, symbol and positionIdx, so this call sets no take-profit, stop-loss or
    /// trailing stop. Bybit.Net's SetTradingStopAsync also takes those levels as arguments.
    /// </summary>
    public async Task<WebCallResult> SetTradingStopAsync(Category category, string symbol, PositionIdx positionIdx) =>
        await api.SendAsync<JsonElement>(HttpMethod.Post, "/v5/position/trading-stop", true, ("category", Name(category)), ("symbol", symbol), ("positionIdx", (int)positionIdx));

    /// <summary>
    /// Sends only these order fields. Bybit.Net's PlaceOrderAsync also accepts options such as
    /// reduce-only, a client order id and take-profit or stop-loss prices.
    /// </summary>
    public Task<WebCallResult<BybitOrderId>> PlaceOrderAsync(Category category, string symbol, OrderSide side, NewOrderType type, decimal quantity, decimal? price = null, TimeInForce? timeInForce = null) =>
        api.SendAsync<BybitOrderId>(HttpMethod.Post, "/v5/order/create", true, ("category", Name(category)), ("symbol", symbol), ("side", side.ToString()),
            ("orderType", type.ToString()), ("qty", quantity.ToString(CultureInfo.InvariantCulture)), ("price", price?.ToString(CultureInfo.InvariantCulture)),
            ("timeInForce", timeInForce switch { null => null, TimeInForce.GoodTillCanceled => "GTC", TimeInForce.ImmediateOrCancel => "IOC", TimeInForce.FillOrKill => "FOK", _ => "PostOnly" }));

    public Task<WebCallResult<BybitOrderId>> CancelOrderAsync(Category category, string symbol, string? orderId = null) =>
        api.SendAsync<BybitOrderId>(HttpMethod.Post, "/v5/order/cancel", true, ("category", Name(category)), ("symbol", symbol), ("orderId", orderId));

    public Task<WebCallResult<BybitResponse<BybitOrderId>>> CancelAllOrderAsync(Category category, string? symbol = null) =>
        api.SendAsync<BybitResponse<BybitOrderId>>(HttpMethod.Post, "/v5/order/cancel-all", true, ("category", Name(category)), ("symbol", symbol));
}
