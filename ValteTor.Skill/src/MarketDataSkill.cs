/*
 * Exposes BTCUSDT market data from the Bybit V5 REST API as functions tagged with attributes. Each
 * function returns one string: indented JSON, or a message starting with "Error:" or "Exception:".
 * A single client, built in the constructor from the shared Setting singleton, serves every call,
 * and a constant fixes the symbol. Simple getters forward one exchange call and serialize its
 * payload. The analysis functions fetch candles, trades or the order book, sort or slice them, and
 * derive statistics through the private helpers at the end. Numeric and interval arguments arrive
 * as strings and are parsed before any request is sent.
 */
using ValteTor.Core;
using System.ComponentModel;
using Bybit.Net.Clients;
using Bybit.Net.Enums;
using Bybit.Net.Objects.Options;
using Newtonsoft.Json;

namespace ValteTor.Skill;

/// <summary>
/// Has no mutable fields besides the client reference, so no function depends on another having
/// been called first.
/// </summary>
public sealed class MarketDataSkill
{
    /// <summary>
    /// Built once per instance and reused by every function. Its environment is fixed when the
    /// constructor runs, so a later change to the configured endpoint does not affect an existing
    /// instance.
    /// </summary>
    private readonly BybitRestClient _client;
    /// <summary>
    /// Both the spot request and every linear request pass this symbol, so changing it switches
    /// both markets at once.
    /// </summary>
    private const string SYMBOL = "BTCUSDT"; // Fixed to BTCUSDT only

    /// <summary>
    /// A non-empty ServiceEndpoint becomes a custom environment with that address. A null or empty
    /// value fails the property pattern and falls back to Bybit's testnet.
    /// </summary>
    public MarketDataSkill()
    {
        // Initialize Bybit API client
        _client = new BybitRestClient(options =>
        {
            // Set test environment
            options.Environment = Setting.Instance.AIService.ServiceEndpoint is { Length: > 0 } endpoint ? Bybit.Net.BybitEnvironment.CreateCustom("ServiceEndpoint", endpoint) : Bybit.Net.BybitEnvironment.Testnet;
        });
    }

    /// <summary>
    /// Requests spot tickers for the symbol and returns the first entry's last price, formatted
    /// with the invariant culture so the decimal separator is always a dot. Unlike the other
    /// functions it has no try/catch, so a thrown exception reaches the caller instead of becoming
    /// an "Exception:" string.
    /// </summary>
    [Function]
    [Description("Retrieves the current BTCUSDT spot price from Bybit exchange.")]
    public async Task<string> GetCurrentPriceAsync()
    {
        // Get BTCUSDT spot ticker
        var tickersResult = await _client.V5Api.ExchangeData.GetSpotTickersAsync(SYMBOL);

        // Find BTCUSDT data and return price
        var ticker = tickersResult.Success ? tickersResult.Data.List.FirstOrDefault() : null;
        // A failed request and a successful one with an empty list both end in the error string.
        // It carries the exchange's error message when there is one, otherwise the fixed fallback
        // text.
        return ticker != null
            ? ticker.LastPrice.ToString(System.Globalization.CultureInfo.InvariantCulture)
            : $"Error: Failed to retrieve price - {tickersResult.Error?.Message ?? "No ticker information available."}";
    }

    /// <summary>
    /// Reads the linear-category ticker for the symbol and serializes the whole first ticker
    /// object, not only the price, volume and change fields the description names.
    /// </summary>
    [Function]
    [Description("Retrieves BTCUSDT futures ticker information including current price, volume, and price change percentage.")]
    public async Task<string> GetTicker()
    {
        try
        {
            // Get ticker information from Bybit API
            var response = await _client.V5Api.ExchangeData.GetLinearInverseTickersAsync(
                Category.Linear,
                symbol: SYMBOL
            );

            if (response.Success)
            {
                // The request filters on one symbol, so only the first list entry is used and any
                // further entries are ignored.
                var ticker = response.Data.List.FirstOrDefault();
                if (ticker != null)
                {
                    // Serialize entire response and return as string
                    return JsonConvert.SerializeObject(ticker, Formatting.Indented);
                }
                else
                {
                    // A successful call that returns an empty list is reported without the
                    // "Error:" prefix.
                    return "No ticker information available.";
                }
            }
            else
            {
                // Failures reported by the exchange start with "Error:", while thrown exceptions
                // caught below start with "Exception:". The two cases differ only in that leading
                // word.
                return $"Error: Failed to retrieve ticker - {response.Error?.Message ?? "Unknown error"}";
            }
        }
        catch (Exception ex)
        {
            return $"Exception: Error while retrieving ticker - {ex.Message}";
        }
    }

    /// <summary>
    /// Fetches linear candles and serializes the list in the order the exchange returned it,
    /// without sorting. The two nulls passed to GetKlinesAsync are the start and end times, so only
    /// the limit bounds the request. The analysis functions further down sort the same kind of data
    /// by StartTime before using it.
    /// </summary>
    [Function]
    [Description("Retrieves candlestick (OHLCV) data for BTCUSDT futures with specified time interval and quantity.")]
    public async Task<string> GetKlines(
        [Description("Candlestick interval. Valid values: OneMinute, FiveMinutes, FifteenMinutes, ThirtyMinutes, OneHour, FourHours, OneDay")] string interval,
        [Description("Number of candlesticks to retrieve (1-1000). Note that limits apply: 500 for OneHour or shorter, 100 for FourHours, 30 for OneDay.")] string limit = "100")
    {
        try
        {
            // Convert string interval to KlineInterval enum
            if (!Enum.TryParse<KlineInterval>(interval, true, out var klineInterval))
            {
                // Enum.TryParse ignores case and accepts any KlineInterval member name, not only
                // those listed in the message. Numeric text also parses, even when it matches no
                // defined member.
                return "Error: Invalid candlestick interval. Valid values: OneMinute, FiveMinutes, FifteenMinutes, ThirtyMinutes, OneHour, FourHours, OneDay";
            }

            // Parse limit
            if (!int.TryParse(limit, out var klineLimit))
            {
                // The limit is only parsed, not range-checked. Any int, including zero or a
                // negative value, is forwarded to the request.
                return "Error: Invalid number of candlesticks.";
            }

            // Get kline data from Bybit API
            var response = await _client.V5Api.ExchangeData.GetKlinesAsync(
                Category.Linear,
                SYMBOL,
                klineInterval,
                null,
                null,
                klineLimit
            );

            if (response.Success)
            {
                // Only the candle list is serialized; the rest of the response data is not
                // included.
                return JsonConvert.SerializeObject(response.Data.List, Formatting.Indented);
            }
            else
            {
                return $"Error: Failed to retrieve candlesticks - {response.Error?.Message ?? "Unknown error"}";
            }
        }
        catch (Exception ex)
        {
            return $"Exception: Error while retrieving candlesticks - {ex.Message}";
        }
    }

    /// <summary>
    /// Returns the full order book for the requested depth. GetMarketDepth makes the same call with
    /// a fixed depth of 50.
    /// </summary>
    [Function]
    [Description("Retrieves the order book for BTCUSDT futures, showing buy and sell orders at different price levels.")]
    public async Task<string> GetOrderBook(
        [Description("Number of price levels to retrieve (1-200).")] string limit = "25")
    {
        try
        {
            // Parse limit
            if (!int.TryParse(limit, out var orderbookLimit))
            {
                // As with candles, the depth is parsed but not range-checked before the request.
                return "Error: Invalid number of price levels.";
            }

            // Get order book from Bybit API
            var response = await _client.V5Api.ExchangeData.GetOrderbookAsync(
                Category.Linear,
                SYMBOL,
                orderbookLimit
            );

            if (response.Success)
            {
                // The whole data object is serialized, so both the bid and ask sides appear in the
                // output.
                return JsonConvert.SerializeObject(response.Data, Formatting.Indented);
            }
            else
            {
                return $"Error: Failed to retrieve order book - {response.Error?.Message ?? "Unknown error"}";
            }
        }
        catch (Exception ex)
        {
            return $"Exception: Error while retrieving order book - {ex.Message}";
        }
    }

    /// <summary>
    /// Uses the funding-rate history endpoint with no time range and a limit of one. The single
    /// record that comes back is the one returned to the caller.
    /// </summary>
    [Function]
    [Description("Retrieves the latest funding rate information for BTCUSDT futures and next funding time.")]
    public async Task<string> GetFundingRate()
    {
        try
        {
            // Get funding rate from Bybit API
            var response = await _client.V5Api.ExchangeData.GetFundingRateHistoryAsync(
                Category.Linear,
                SYMBOL,
                null,
                null,
                1 // Only retrieve latest one
            );

            if (response.Success)
            {
                // A successful response can still carry an empty list; that case is handled
                // separately below.
                var latestFunding = response.Data.List.FirstOrDefault();
                if (latestFunding != null)
                {
                    return JsonConvert.SerializeObject(latestFunding, Formatting.Indented);
                }
                else
                {
                    return "No funding rate information available.";
                }
            }
            else
            {
                return $"Error: Failed to retrieve funding rate - {response.Error?.Message ?? "Unknown error"}";
            }
        }
        catch (Exception ex)
        {
            return $"Exception: Error while retrieving funding rate - {ex.Message}";
        }
    }

    /// <summary>
    /// Parses the period into DataPeriod, fetches long/short ratios for the symbol and serializes
    /// the whole result data. With the default limit of one, a single data point is requested.
    /// </summary>
    [Function]
    [Description("Retrieves the long/short ratio for BTCUSDT futures, showing the proportion of long vs short positions.")]
    public async Task<string> GetLongShortRatio(
        [Description("Time period. Valid values: FiveMinutes, FifteenMinutes, ThirtyMinutes, OneHour, FourHours, OneDay")] string period = "OneHour",
        [Description("Number of data points to retrieve (1-200).")] string limit = "1")
    {
        try
        {
            // Convert string period to DataPeriod enum
            if (!Enum.TryParse<DataPeriod>(period, true, out var intervalEnum))
            {
                // Parsing is case-insensitive, so "onehour" matches. As with the interval parsing
                // above, any DataPeriod member name or numeric text is accepted.
                return "Error: Invalid time period. Valid values: FiveMinutes, FifteenMinutes, ThirtyMinutes, OneHour, FourHours, OneDay";
            }

            // Parse limit
            if (!int.TryParse(limit, out var ratioLimit))
            {
                return "Error: Invalid number of data points.";
            }

            // Get account ratio from Bybit API
            var response = await _client.V5Api.ExchangeData.GetLongShortRatioAsync(
                Category.Linear,
                SYMBOL,
                intervalEnum,
                null,
                null,
                ratioLimit
            );

            if (response.Success)
            {
                // Unlike GetKlines, the entire data object is serialized here rather than only its
                // List property.
                return JsonConvert.SerializeObject(response.Data, Formatting.Indented);
            }
            else
            {
                return $"Error: Failed to retrieve long/short ratio - {response.Error?.Message ?? "Unknown error"}";
            }
        }
        catch (Exception ex)
        {
            return $"Exception: Error while retrieving long/short ratio - {ex.Message}";
        }
    }

    /// <summary>
    /// Fetches up to the requested number of recent linear trades and serializes the list in the
    /// order the exchange returned it.
    /// </summary>
    [Function]
    [Description("Retrieves recent trade history for BTCUSDT futures, showing executed trades in chronological order.")]
    public async Task<string> GetRecentTrades(
        [Description("Number of trades to retrieve (1-1000).")] string limit = "50")
    {
        try
        {
            // Parse limit
            if (!int.TryParse(limit, out var tradesLimit))
            {
                // There is no range check; the parsed count goes straight into the request.
                return "Error: Invalid number of trades.";
            }

            // Get recent trade history from Bybit API
            var response = await _client.V5Api.ExchangeData.GetTradeHistoryAsync(
                Category.Linear,
                SYMBOL,
                null,
                null,
                tradesLimit
            );

            if (response.Success)
            {
                return JsonConvert.SerializeObject(response.Data.List, Formatting.Indented);
            }
            else
            {
                return $"Error: Failed to retrieve trade history - {response.Error?.Message ?? "Unknown error"}";
            }
        }
        catch (Exception ex)
        {
            return $"Exception: Error while retrieving trade history - {ex.Message}";
        }
    }

    /// <summary>
    /// Fixed-depth variant of GetOrderBook that takes no argument and always requests 50 levels.
    /// </summary>
    [Function]
    [Description("Retrieves market depth information for BTCUSDT futures, showing buy and sell order distribution.")]
    public async Task<string> GetMarketDepth()
    {
        try
        {
            // Get market depth (order book) from Bybit API
            var response = await _client.V5Api.ExchangeData.GetOrderbookAsync(
                Category.Linear,
                SYMBOL,
                50 // Get order book depth for 50 price levels
            );

            if (response.Success)
            {
                return JsonConvert.SerializeObject(response.Data, Formatting.Indented);
            }
            else
            {
                return $"Error: Failed to retrieve market depth - {response.Error?.Message ?? "Unknown error"}";
            }
        }
        catch (Exception ex)
        {
            return $"Exception: Error while retrieving market depth - {ex.Message}";
        }
    }

    /// <summary>
    /// Fetches the requested number of candles and sorts them oldest first. It then turns
    /// consecutive closes into simple returns and reports their sample standard deviation, plus
    /// that value scaled to a year. The candle count has no range check, only the later guard that
    /// at least two candles came back.
    /// </summary>
    [Function]
    [Description("Calculates price volatility metrics for BTCUSDT futures based on historical price data.")]
    public async Task<string> GetVolatility(
        [Description("Candlestick interval for volatility calculation. Valid values: OneHour, FourHours, OneDay")] string interval = "OneHour",
        [Description("Number of candlesticks to analyze (must be 2 or greater).")] string period = "20")
    {
        try
        {
            // Convert interval string to KlineInterval enum
            if (!Enum.TryParse<KlineInterval>(interval, true, out var parsedInterval))
            {
                // Any KlineInterval name parses here, not only the three listed, so minute
                // intervals are accepted as well.
                return "Error: Invalid candlestick interval. Valid values: OneHour, FourHours, OneDay";
            }

            // Parse period
            if (!int.TryParse(period, out var parsedPeriod))
            {
                return "Error: Invalid number of candlesticks.";
            }

            // API call (without cancellation token)
            var result = await _client.V5Api.ExchangeData.GetKlinesAsync(
                Category.Linear,
                SYMBOL,
                parsedInterval,
                null,
                null,
                parsedPeriod
            );

            if (result.Success)
            {
                // Process API response without cancellation checks
                var klines = result.Data.List.OrderBy(k => k.StartTime).ToList();
                
                // Check if we have enough data for calculation
                if (klines.Count() < 2)
                {
                    // At least two candles are needed to form one close-to-close pair, and a
                    // return is needed before a mean can be taken.
                    return "Insufficient data for volatility calculation.";
                }
                
                // Calculate returns
                var returns = new List<decimal>();
                // Each iteration pairs a candle with the one before it in time, which holds only
                // because of the ascending sort above. For example, closes 100, 110 and 99 give
                // returns 0.1 and -0.1.
                for (int i = 1; i < klines.Count(); i++)
                {
                    var currentKline = klines[i];
                    var previousKline = klines[i - 1];
                    
                    // Calculate return: (current close / previous close) - 1
                    var dailyReturn = (currentKline.ClosePrice - previousKline.ClosePrice) / previousKline.ClosePrice;
                    returns.Add(dailyReturn);
                }
                
                // Calculate volatility (standard deviation of returns)
                var mean = returns.Average();
                // Each deviation is cast from decimal to double before squaring, so the sum,
                // variance and standard deviation are doubles. In the example the mean is 0, and
                // the squares 0.01 and 0.01 sum to 0.02.
                var sumOfSquaredDifferences = returns.Sum(r => Math.Pow((double)(r - mean), 2));
                // Dividing by count minus one gives the sample variance. The example yields 0.02 /
                // 1 = 0.02 and a standard deviation of about 0.1414.
                var variance = sumOfSquaredDifferences / (returns.Count - 1);
                var standardDeviation = Math.Sqrt(variance);
                
                // AnnualizedVolatility multiplies by the square root of how many intervals fit in
                // 8760 hours, taking the enum's integer value as the interval length in seconds.
                // OneHour at 3600 gives sqrt(8760) ≈ 93.6, and FourHours at 14400 gives sqrt(2190)
                // ≈ 46.8. Interval serializes as the enum's number, since no string enum converter
                // is configured.
                return JsonConvert.SerializeObject(new
                {
                    Periods = parsedPeriod,
                    Interval = parsedInterval,
                    Volatility = standardDeviation,
                    AnnualizedVolatility = standardDeviation * Math.Sqrt(8760d * 3600 / (int)parsedInterval) // 365 days * 24 hours, interval in seconds
                }, Formatting.Indented);
            }
            else
            {
                return $"Error: Failed to calculate volatility - {result.Error?.Message ?? "Unknown error"}";
            }
        }
        catch (Exception ex)
        {
            return $"Exception: Error while calculating volatility - {ex.Message}";
        }
    }

    /// <summary>
    /// Fetches 10 to 100 candles and sorts them oldest first. For each candle after the first it
    /// records the close-to-close change and the high-low range relative to that candle's own open,
    /// both as fractions rather than percentages. The changes feed the sample standard deviation
    /// helper, and the ranges give the average, maximum and minimum.
    /// </summary>
    [Function]
    [Description("Monitors real-time price volatility for BTCUSDT futures, calculating standard deviation and average price movements.")]
    public async Task<string> MonitorPriceVolatility(
        [Description("Monitoring interval. Valid values: OneMinute, FiveMinutes, FifteenMinutes")] string interval = "OneMinute",
        [Description("Number of data points to analyze (10-100).")] string period = "30")
    {
        try
        {
            // Convert interval string to KlineInterval enum
            if (!Enum.TryParse<KlineInterval>(interval, true, out var parsedInterval))
            {
                return "Error: Invalid monitoring interval. Valid values: OneMinute, FiveMinutes, FifteenMinutes";
            }

            // Parse period
            if (!int.TryParse(period, out var parsedPeriod) || parsedPeriod < 10 || parsedPeriod > 100)
            {
                // The bound is checked before any request is sent. A non-numeric value and an
                // out-of-range number get the same message.
                return "Error: Invalid analysis period. Please enter a value between 10-100.";
            }

            // API call (without cancellation token)
            var result = await _client.V5Api.ExchangeData.GetKlinesAsync(
                Category.Linear,
                SYMBOL,
                parsedInterval,
                null,
                null,
                parsedPeriod
            );

            if (result.Success)
            {
                // Process API response without cancellation checks
                var klines = result.Data.List.OrderBy(k => k.StartTime).ToList();
                // Both lists get one entry per adjacent pair of candles, so each holds one fewer
                // value than there are candles.
                var priceChangesPercent = new List<decimal>();
                var priceRanges = new List<decimal>();

                // Calculate percentage changes and price ranges
                for (int i = 1; i < klines.Count; i++)
                {
                    var currentKline = klines[i];
                    var previousKline = klines[i - 1];
                    
                    // Percentage change
                    var percentChange = (currentKline.ClosePrice - previousKline.ClosePrice) / previousKline.ClosePrice;
                    priceChangesPercent.Add(percentChange);

                    // Price range percentage
                    var range = (currentKline.HighPrice - currentKline.LowPrice) / currentKline.OpenPrice;
                    // A candle with high 101, low 99 and open 100 gives 0.02, meaning 2%. The
                    // first candle's range is never recorded because the loop starts at index one.
                    priceRanges.Add(range);
                }

                // Calculate volatility (standard deviation of price changes)
                var volatility = CalculateVolatility(priceChangesPercent);

                // Average, Max and Min throw on an empty list, so a response with fewer than two
                // candles ends in the catch block and its "Exception:" message.
                var averagePriceRange = priceRanges.Average();

                // CurrentPrice is the close of the newest candle, which is last after the
                // ascending sort.
                return JsonConvert.SerializeObject(new
                {
                    Interval = parsedInterval,
                    Period = parsedPeriod,
                    Volatility = volatility,
                    AveragePriceRange = averagePriceRange,
                    MaxPriceRange = priceRanges.Max(),
                    MinPriceRange = priceRanges.Min(),
                    CurrentPrice = klines.Last().ClosePrice
                }, Formatting.Indented);
            }
            else
            {
                return $"Error: Failed to monitor volatility - {result.Error?.Message ?? "Unknown error"}";
            }
        }
        catch (Exception ex)
        {
            return $"Exception: Error while monitoring volatility - {ex.Message}";
        }
    }

    /// <summary>
    /// Compares candle-to-candle volume changes with close-to-close price changes over 10 to 100
    /// candles. It reports their Pearson correlation, the mean volume, the sample standard
    /// deviation of the volume changes and the direction of the latest volume change.
    /// </summary>
    [Function]
    [Description("Analyzes volume trends for BTCUSDT futures and their correlation with price movements.")]
    public async Task<string> AnalyzeVolume(
        [Description("Analysis interval. Valid values: OneMinute, FiveMinutes, FifteenMinutes")] string interval = "FiveMinutes",
        [Description("Number of data points to analyze (10-100).")] string period = "20")
    {
        try
        {
            // Convert interval string to KlineInterval enum
            if (!Enum.TryParse<KlineInterval>(interval, true, out var parsedInterval))
            {
                return "Error: Invalid analysis interval. Valid values: OneMinute, FiveMinutes, FifteenMinutes";
            }

            // Parse period
            if (!int.TryParse(period, out var parsedPeriod) || parsedPeriod < 10 || parsedPeriod > 100)
            {
                return "Error: Invalid analysis period. Please enter a value between 10-100.";
            }

            // API call (without cancellation token)
            var result = await _client.V5Api.ExchangeData.GetKlinesAsync(
                Category.Linear,
                SYMBOL,
                parsedInterval,
                null,
                null,
                parsedPeriod
            );

            if (result.Success)
            {
                // Process API response without cancellation checks
                var klines = result.Data.List.OrderBy(k => k.StartTime).ToList();
                var volumeChanges = new List<decimal>();
                var priceChanges = new List<decimal>();
                
                for (int i = 1; i < klines.Count; i++)
                {
                    // Volume change is measured relative to the previous candle, so volumes 200
                    // then 300 give 0.5; price change is measured the same way on closes.
                    var currentKline = klines[i];
                    var previousKline = klines[i - 1];
                    
                    // Volume change
                    var volumeChange = (currentKline.Volume - previousKline.Volume) / previousKline.Volume;
                    volumeChanges.Add(volumeChange);
                    
                    // Price change
                    var priceChange = (currentKline.ClosePrice - previousKline.ClosePrice) / previousKline.ClosePrice;
                    priceChanges.Add(priceChange);
                }
                
                // Calculate correlation between volume and price
                var correlation = CalculateCorrelation(volumeChanges, priceChanges);
                
                // Calculate average volume
                var averageVolume = klines.Average(k => k.Volume);
                
                // Calculate volatility
                var volatility = CalculateVolatility(volumeChanges);
                
                // AverageVolume covers every candle, including the first, while Correlation and
                // Volatility use only the changes, which have one fewer value. VolumeTrend reads
                // "Decreasing" when the last change is exactly zero, because the test is strictly
                // greater than zero.
                return JsonConvert.SerializeObject(new
                {
                    Interval = parsedInterval,
                    Period = parsedPeriod,
                    Correlation = correlation,
                    AverageVolume = averageVolume,
                    Volatility = volatility,
                    CurrentVolume = klines.Last().Volume,
                    VolumeTrend = volumeChanges.Last() > 0 ? "Increasing" : "Decreasing"
                }, Formatting.Indented);
            }
            else
            {
                return $"Error: Failed to analyze volume - {result.Error?.Message ?? "Unknown error"}";
            }
        }
        catch (Exception ex)
        {
            return $"Exception: Error while analyzing volume - {ex.Message}";
        }
    }

    /// <summary>
    /// Tallies the most recent 50 to 500 trades by side, summing quantity and counting trades.
    /// Every trade whose side is not Buy is counted as a sell.
    /// </summary>
    [Function]
    [Description("Analyzes order flow for BTCUSDT futures, showing buy/sell order ratios and trends.")]
    public async Task<string> AnalyzeOrderFlow(
        [Description("Number of recent trades to analyze (50-500).")] string limit = "100")
    {
        try
        {
            // Parse limit
            if (!int.TryParse(limit, out var parsedLimit) || parsedLimit < 50 || parsedLimit > 500)
            {
                return "Error: Invalid number of trades. Please enter a value between 50-500.";
            }

            // Get recent trades
            var result = await _client.V5Api.ExchangeData.GetTradeHistoryAsync(
                Category.Linear,
                SYMBOL,
                null,
                null,
                parsedLimit
            );

            if (result.Success)
            {
                var trades = result.Data.List.ToList();
                var buyVolume = 0m;
                var sellVolume = 0m;
                var buyOrders = 0;
                var sellOrders = 0;

                foreach (var trade in trades)
                {
                    // For example, buys of 3 and 1 and a sell of 2 give buyVolume 4 and sellVolume
                    // 2. BuyRatio is then about 0.667 and SellRatio about 0.333.
                    if (trade.Side == OrderSide.Buy)
                    {
                        buyVolume += trade.Quantity;
                        buyOrders++;
                    }
                    else
                    {
                        sellVolume += trade.Quantity;
                        sellOrders++;
                    }
                }

                // Whenever the total is non-zero, the two ratios sum to one.
                var totalVolume = buyVolume + sellVolume;
                var buyRatio = buyVolume / totalVolume;
                var sellRatio = sellVolume / totalVolume;

                // TradesAnalyzed reports the requested limit rather than trades.Count. Equal buy
                // and sell volume reads "Sell Dominance" because the comparison is strictly
                // greater.
                return JsonConvert.SerializeObject(new
                {
                    TradesAnalyzed = parsedLimit,
                    BuyVolume = buyVolume,
                    SellVolume = sellVolume,
                    BuyRatio = buyRatio,
                    SellRatio = sellRatio,
                    BuyOrders = buyOrders,
                    SellOrders = sellOrders,
                    OrderFlowTrend = buyVolume > sellVolume ? "Buy Dominance" : "Sell Dominance"
                }, Formatting.Indented);
            }
            else
            {
                return $"Error: Failed to analyze order flow - {result.Error?.Message ?? "Unknown error"}";
            }
        }
        catch (Exception ex)
        {
            return $"Exception: Error while analyzing order flow - {ex.Message}";
        }
    }

    /// <summary>
    /// Requests 10 to 50 levels of the linear order book and summarizes each side. It reports total
    /// quantity, the bid share of all quantity, the quantity-weighted mean price of each side, the
    /// spread and the mid price.
    /// </summary>
    [Function]
    [Description("Tracks market depth changes for BTCUSDT futures, analyzing the distribution of buy and sell orders.")]
    public async Task<string> TrackMarketDepth(
        [Description("Number of price levels to analyze (10-50).")] string levels = "25")
    {
        try
        {
            // Parse levels
            if (!int.TryParse(levels, out var parsedLevels) || parsedLevels < 10 || parsedLevels > 50)
            {
                return "Error: Invalid number of price levels. Please enter a value between 10-50.";
            }

            // Get order book depth
            var result = await _client.V5Api.ExchangeData.GetOrderbookAsync(
                Category.Linear,
                SYMBOL,
                parsedLevels
            );

            if (result.Success)
            {
                var orderbook = result.Data;
                // Take caps each side at the requested count, even if the response holds more
                // entries.
                var bids = orderbook.Bids.Take(parsedLevels).ToList();
                var asks = orderbook.Asks.Take(parsedLevels).ToList();

                // Calculate depth metrics
                var totalBidVolume = bids.Sum(b => b.Quantity);
                var totalAskVolume = asks.Sum(a => a.Quantity);
                // BidAskRatio is the bid share of the combined quantity, between 0 and 1. Bids
                // totalling 30 against asks of 10 give 0.75.
                var bidAskRatio = totalBidVolume / (totalBidVolume + totalAskVolume);

                // Calculate weighted average prices
                var bidPressure = CalculateOrderbookPressure(bids);
                var askPressure = CalculateOrderbookPressure(asks);

                // SpreadWidth and MidPrice treat the first entry of each side as its best price,
                // so they depend on the order of the book. First throws on an empty side, which
                // lands in the catch block.
                return JsonConvert.SerializeObject(new
                {
                    LevelsAnalyzed = parsedLevels,
                    TotalBidVolume = totalBidVolume,
                    TotalAskVolume = totalAskVolume,
                    BidAskRatio = bidAskRatio,
                    BidPressure = bidPressure,
                    AskPressure = askPressure,
                    DepthTrend = totalBidVolume > totalAskVolume ? "Buy Dominance" : "Sell Dominance",
                    SpreadWidth = asks.First().Price - bids.First().Price,
                    MidPrice = (asks.First().Price + bids.First().Price) / 2
                }, Formatting.Indented);
            }
            else
            {
                return $"Error: Failed to track market depth - {result.Error?.Message ?? "Unknown error"}";
            }
        }
        catch (Exception ex)
        {
            return $"Exception: Error while tracking market depth - {ex.Message}";
        }
    }

    /// <summary>
    /// Fetches 20 to 200 candles and sorts them oldest first. From the closes it derives the latest
    /// RSI over 14 changes, a 12/26/9 MACD histogram value and 20-period bands at two standard
    /// deviations. It also reports the last close, the last volume and the direction of the last
    /// close-to-close move.
    /// </summary>
    [Function]
    [Description("Calculates technical indicators for BTCUSDT futures including RSI, MACD, and Bollinger Bands.")]
    public async Task<string> CalculateTechnicalIndicators(
        [Description("Candlestick interval. Valid values: OneMinute, FiveMinutes, FifteenMinutes")] string interval = "FiveMinutes",
        [Description("Number of data points to analyze (20-200).")] string period = "50")
    {
        try
        {
            // Convert interval string to KlineInterval enum
            if (!Enum.TryParse<KlineInterval>(interval, true, out var parsedInterval))
            {
                return "Error: Invalid candlestick interval. Valid values: OneMinute, FiveMinutes, FifteenMinutes";
            }

            // Parse period
            if (!int.TryParse(period, out var parsedPeriod) || parsedPeriod < 20 || parsedPeriod > 200)
            {
                return "Error: Invalid analysis period. Please enter a value between 20-200.";
            }

            // Get historical data
            var result = await _client.V5Api.ExchangeData.GetKlinesAsync(
                Category.Linear,
                SYMBOL,
                parsedInterval,
                null,
                null,
                parsedPeriod
            );

            if (result.Success)
            {
                // Sorting by StartTime puts the oldest candle first, so the last element of each
                // projected list is the newest value and the helpers walk forward in time.
                var klines = result.Data.List.OrderBy(k => k.StartTime).ToList();
                var prices = klines.Select(k => k.ClosePrice).ToList();
                var highs = klines.Select(k => k.HighPrice).ToList();
                var lows = klines.Select(k => k.LowPrice).ToList();
                var volumes = klines.Select(k => k.Volume).ToList();

                // Calculate RSI (Relative Strength Index)
                var rsi = CalculateRSI(prices, 14);
                
                // Calculate MACD (Moving Average Convergence Divergence)
                var macd = CalculateMACD(prices, 12, 26, 9);

                // Calculate Bollinger Bands
                var bollingerBands = CalculateBollingerBands(prices, 20, 2);

                // Calculate trend direction
                var priceTrend = prices.Count >= 2 ? (prices.Last() > prices[prices.Count - 2] ? "Uptrend" : "Downtrend") : "Insufficient Data";

                // Each indicator list is empty when too few candles came back, and then the
                // fallback of 0 applies. RSI needs at least 15 closes, MACD at least 34 and the
                // bands at least 20. The bands tuple serializes as Item1, Item2 and Item3, because
                // tuple element names are not kept at run time. The MACD field holds the
                // histogram's last value, that is, the MACD line minus the signal line.
                return JsonConvert.SerializeObject(new
                {
                    Interval = parsedInterval,
                    Period = parsedPeriod,
                    RSI = rsi.Count > 0 ? rsi.Last() : 0,
                    MACD = macd.Count > 0 ? macd.Last() : 0,
                    BollingerBands = bollingerBands.Count > 0 ? bollingerBands.Last() : (0, 0, 0),
                    CurrentPrice = prices.Count > 0 ? prices.Last() : 0,
                    Volume = volumes.Count > 0 ? volumes.Last() : 0,
                    Trend = priceTrend
                }, Formatting.Indented);
            }
            else
            {
                return $"Error: Failed to calculate technical indicators - {result.Error?.Message ?? "Unknown error"}";
            }
        }
        catch (Exception ex)
        {
            return $"Exception: Error while calculating technical indicators - {ex.Message}";
        }
    }

    // Helper methods for calculations
    private decimal CalculateVolatility(List<decimal> values)
    {
        // Computes the sample standard deviation: divide by count minus one, then take the square
        // root in double and cast back to decimal. For values 1, 2 and 3 the mean is 2, the
        // squared deviations sum to 2, the variance is 1 and the result is 1. An empty list makes
        // Average throw, and a single value makes the decimal divisor zero, which also throws. The
        // calling functions' catch blocks turn either into an "Exception:" string.
        var mean = values.Average();
        var sumOfSquaredDifferences = values.Sum(v => (v - mean) * (v - mean));
        var variance = sumOfSquaredDifferences / (values.Count - 1);
        return (decimal)Math.Sqrt((double)variance);
    }

    /// <summary>
    /// Computes the Pearson correlation from running sums: n·Σxy − Σx·Σy divided by the square root
    /// of (n·Σx² − (Σx)²)(n·Σy² − (Σy)²). For x = 1, 2, 3 and y = 2, 4, 6, the numerator is 84 − 72
    /// = 12 and the denominator is sqrt(6 · 24) = 12, so the result is 1. n comes from x and Zip
    /// stops at the shorter list, so both lists are expected to have equal length.
    /// </summary>
    private decimal CalculateCorrelation(List<decimal> x, List<decimal> y)
    {
        var n = x.Count;
        var sumX = x.Sum();
        var sumY = y.Sum();
        var sumXY = x.Zip(y, (a, b) => a * b).Sum();
        var sumX2 = x.Sum(a => a * a);
        var sumY2 = y.Sum(b => b * b);

        var numerator = (n * sumXY) - (sumX * sumY);
        // The product is computed in decimal and only the square root goes through double, so the
        // denominator keeps no more precision than a double.
        var denominator = (decimal)Math.Sqrt((double)((n * sumX2 - sumX * sumX) * (n * sumY2 - sumY * sumY)));

        // A constant series makes its factor zero, and this returns 0 instead of dividing.
        return denominator != 0 ? numerator / denominator : 0;
    }

    /// <summary>
    /// Returns the quantity-weighted mean price of the given levels. Quantities 1 at 100 and 3 at
    /// 99 give (100 + 297) / 4 = 99.25. An empty list makes the total zero and the decimal division
    /// throws.
    /// </summary>
    private decimal CalculateOrderbookPressure(List<Bybit.Net.Objects.Models.V5.BybitOrderbookEntry> entries)
    {
        var totalVolume = entries.Sum(e => e.Quantity);
        var weightedPrice = entries.Sum(e => e.Quantity * e.Price);
        return weightedPrice / totalVolume;
    }

    /// <summary>
    /// Builds per-step gains and losses from consecutive prices. For each sliding window of period
    /// changes it takes the plain mean of each and maps them to 100 − 100 / (1 + avgGain /
    /// avgLoss). The output has prices.Count − period entries, none when there are period or fewer
    /// prices. With period 2 and prices 10, 11, 10, 12, the gains 1, 0, 2 and losses 0, 1, 0 give
    /// 50 and then 100 − 100 / 3 ≈ 66.67.
    /// </summary>
    private List<decimal> CalculateRSI(List<decimal> prices, int period)
    {
        var rsiList = new List<decimal>();
        var gains = new List<decimal>();
        var losses = new List<decimal>();

        // Calculate price changes
        for (int i = 1; i < prices.Count; i++)
        {
            // Gains and losses each get one entry per adjacent pair and share indexes, so window i
            // covers the same changes in both lists.
            decimal change = prices[i] - prices[i - 1];
            gains.Add(change > 0 ? change : 0);
            losses.Add(change < 0 ? -change : 0);
        }

        // Calculate RSI
        for (int i = 0; i < prices.Count - period; i++)
        {
            // The last window ends at the final change, so the newest RSI uses the latest period
            // moves. With 50 prices and period 14, that window is i = 35, covering changes 35
            // through 48.
            var avgGain = gains.Skip(i).Take(period).Average();
            var avgLoss = losses.Skip(i).Take(period).Average();
            var rs = avgLoss == 0 ? 100 : avgGain / avgLoss;
            // No losses give 100, and a flat window (no gains either) the neutral 50.
            rsiList.Add(avgLoss == 0 ? (avgGain == 0 ? 50 : 100) : 100 - (100 / (1 + rs)));
        }

        return rsiList;
    }

    private List<decimal> CalculateMACD(List<decimal> prices, int fastPeriod, int slowPeriod, int signalPeriod)
    {
        // Check if there is enough data
        if (prices.Count < slowPeriod)
        {
            // Writes a message to standard output as well as returning an empty list, which the
            // caller reports as 0.
            Console.WriteLine("Insufficient data for MACD calculation.");
            return new List<decimal>();
        }

        var macdLine = new List<decimal>();

        // Calculate EMAs
        var fastEMA = CalculateEMA(prices, fastPeriod);
        var slowEMA = CalculateEMA(prices, slowPeriod);

        // Calculate MACD line (align both EMAs on the same price index)
        int fastOffset = Math.Max(0, slowPeriod - fastPeriod);
        // fastEMA[j] belongs to price j + fastPeriod − 1 and slowEMA[i] to price i + slowPeriod −
        // 1. Shifting the fast index by slowPeriod − fastPeriod (14 for 12/26) lines both up on
        // the same close.
        int minCount = Math.Min(fastEMA.Count - fastOffset, slowEMA.Count);
        for (int i = 0; i < minCount; i++)
        {
            macdLine.Add(fastEMA[i + fastOffset] - slowEMA[i]);
        }

        // Calculate signal line
        var signalLine = CalculateEMA(macdLine, signalPeriod);

        // Calculate MACD histogram (align MACD line with signal line)
        int signalOffset = Math.Max(0, signalPeriod - 1);
        // signalLine[i] is seeded from the first signalPeriod MACD values, so it belongs to
        // macdLine[i + signalPeriod − 1]. A MACD line shorter than signalPeriod gives a count of
        // zero or less and an empty histogram.
        int histogramCount = Math.Min(macdLine.Count - signalOffset, signalLine.Count);
        var macdHistogram = new List<decimal>();
        for (int i = 0; i < histogramCount; i++)
        {
            macdHistogram.Add(macdLine[i + signalOffset] - signalLine[i]);
        }

        return macdHistogram;
    }

    /// <summary>
    /// Seeds the EMA with the simple mean of the first period values. Each later value moves the
    /// previous EMA toward the price by multiplier = 2 / (period + 1). The result has prices.Count
    /// − period + 1 entries, the first one matching price index period − 1. For period 3
    /// (multiplier 0.5) on 1, 2, 3, 4, the result is 2 and then (4 − 2) · 0.5 + 2 = 3. With fewer
    /// values than period, the seed averages all of them and the list has one entry; an empty input
    /// makes Average throw.
    /// </summary>
    private List<decimal> CalculateEMA(List<decimal> prices, int period)
    {
        var emaList = new List<decimal>();
        var multiplier = 2m / (period + 1);

        // Initial EMA is a simple moving average
        emaList.Add(prices.Take(period).Average());

        // Calculate EMA
        for (int i = period; i < prices.Count; i++)
        {
            emaList.Add((prices[i] - emaList.Last()) * multiplier + emaList.Last());
        }

        return emaList;
    }

    /// <summary>
    /// Slides a window of period prices, taking its simple mean and sample standard deviation, and
    /// sets the bands at mean ± multiplier · deviation. The output has prices.Count − period + 1
    /// tuples, so 50 closes with period 20 give 31, the last covering the newest 20. Fewer prices
    /// than period give an empty list.
    /// </summary>
    private List<(decimal Upper, decimal Middle, decimal Lower)> CalculateBollingerBands(List<decimal> prices, int period, decimal multiplier)
    {
        var bands = new List<(decimal Upper, decimal Middle, decimal Lower)>();
        
        for (int i = period - 1; i < prices.Count; i++)
        {
            // Skip(i − period + 1) starts the window so that it ends exactly at index i.
            var window = prices.Skip(i - period + 1).Take(period).ToList();
            var sma = window.Average();
            var stdDev = CalculateVolatility(window);
            
            var upper = sma + (stdDev * multiplier);
            var lower = sma - (stdDev * multiplier);
            
            bands.Add((upper, sma, lower));
        }

        return bands;
    }
}
