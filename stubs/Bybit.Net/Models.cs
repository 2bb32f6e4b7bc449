// Replaces Bybit.Net.Objects.Models.V5 (package not served here): the v5 answers the skills read or print.
using System.Text.Json.Serialization;
using Bybit.Net.Enums;

namespace Bybit.Net.Objects.Models.V5;

public class BybitResponse<T>
{
    public T[] List { get; set; } = [];
}

public class BybitSpotTicker
{
    public string Symbol { get; set; } = "";
    public decimal LastPrice { get; set; }
}

public class BybitLinearInverseTicker : BybitSpotTicker
{
    public decimal IndexPrice { get; set; }
    public decimal MarkPrice { get; set; }
    public decimal PrevPrice24h { get; set; }
    [JsonPropertyName("price24hPcnt")] public decimal PriceChangePercentage24h { get; set; }
    public decimal HighPrice24h { get; set; }
    public decimal LowPrice24h { get; set; }
    public decimal Volume24h { get; set; }
    public decimal Turnover24h { get; set; }
    public decimal OpenInterest { get; set; }
    public decimal FundingRate { get; set; }
    public DateTime NextFundingTime { get; set; }
    [JsonPropertyName("bid1Price")] public decimal BestBidPrice { get; set; }
    [JsonPropertyName("ask1Price")] public decimal BestAskPrice { get; set; }
}

/// <summary>One row of /v5/market/kline: [start, open, high, low, close, volume, turnover].</summary>
public class BybitKline
{
    public DateTime StartTime { get; set; }
    public decimal OpenPrice { get; set; }
    public decimal HighPrice { get; set; }
    public decimal LowPrice { get; set; }
    public decimal ClosePrice { get; set; }
    public decimal Volume { get; set; }
    public decimal QuoteVolume { get; set; }
}

public class BybitOrderbook
{
    [JsonPropertyName("s")] public string Symbol { get; set; } = "";
    [JsonPropertyName("b")] public BybitOrderbookEntry[] Bids { get; set; } = [];
    [JsonPropertyName("a")] public BybitOrderbookEntry[] Asks { get; set; } = [];
    [JsonPropertyName("ts")] public DateTime Timestamp { get; set; }
    [JsonPropertyName("u")] public long UpdateId { get; set; }
}

/// <summary>One row of an order book side: [price, size].</summary>
public class BybitOrderbookEntry
{
    public decimal Price { get; set; }
    public decimal Quantity { get; set; }
}

public class BybitFundingHistory
{
    public string Symbol { get; set; } = "";
    public decimal FundingRate { get; set; }
    [JsonPropertyName("fundingRateTimestamp")] public DateTime Timestamp { get; set; }
}

public class BybitLongShortRatio
{
    public string Symbol { get; set; } = "";
    public decimal BuyRatio { get; set; }
    public decimal SellRatio { get; set; }
    public DateTime Timestamp { get; set; }
}

public class BybitTrade
{
    [JsonPropertyName("execId")] public string Id { get; set; } = "";
    public string Symbol { get; set; } = "";
    public decimal Price { get; set; }
    [JsonPropertyName("size")] public decimal Quantity { get; set; }
    public OrderSide Side { get; set; }
    [JsonPropertyName("time")] public DateTime Timestamp { get; set; }
    public bool IsBlockTrade { get; set; }
}

public class BybitBalance
{
    public string AccountType { get; set; } = "";
    public decimal TotalEquity { get; set; }
    public decimal TotalWalletBalance { get; set; }
    public decimal TotalAvailableBalance { get; set; }
    [JsonPropertyName("coin")] public BybitAssetBalance[] Assets { get; set; } = [];
}

public class BybitAssetBalance
{
    [JsonPropertyName("coin")] public string Asset { get; set; } = "";
    public decimal Equity { get; set; }
    public decimal UsdValue { get; set; }
    public decimal WalletBalance { get; set; }
    public decimal Locked { get; set; }
    [JsonPropertyName("unrealisedPnl")] public decimal UnrealizedPnl { get; set; }
    [JsonPropertyName("cumRealisedPnl")] public decimal CumulativeRealizedPnl { get; set; }
}

public class BybitPosition
{
    public string Symbol { get; set; } = "";
    public PositionIdx PositionIdx { get; set; }
    /// <summary>Buy, Sell, or empty when there is no position.</summary>
    public string Side { get; set; } = "";
    [JsonPropertyName("size")] public decimal Quantity { get; set; }
    [JsonPropertyName("avgPrice")] public decimal AveragePrice { get; set; }
    public decimal PositionValue { get; set; }
    public decimal Leverage { get; set; }
    public decimal MarkPrice { get; set; }
    [JsonPropertyName("liqPrice")] public decimal LiquidationPrice { get; set; }
    public decimal TakeProfit { get; set; }
    public decimal StopLoss { get; set; }
    [JsonPropertyName("unrealisedPnl")] public decimal UnrealizedPnl { get; set; }
    [JsonPropertyName("cumRealisedPnl")] public decimal CumulativeRealizedPnl { get; set; }
    [JsonPropertyName("updatedTime")] public DateTime UpdateTime { get; set; }
}

public class BybitOrderId
{
    public string OrderId { get; set; } = "";
    [JsonPropertyName("orderLinkId")] public string ClientOrderId { get; set; } = "";
}
