// Stands in for the Bybit v5 REST API: market data generated from symbol and time (tickers, klines,
// order book, funding, long/short ratio, recent trades) and the signed account, position and order
// calls, with the orders, positions and leverages of this run kept in memory.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using static ServiceStandIn.OpenAIRoutes;

namespace ServiceStandIn;

internal static class BybitRoutes
{
    private record Order(string OrderId, string OrderLinkId, string Category, string Symbol);
    private record Position(double Size, double AvgPrice, string TakeProfit, string StopLoss, long Created, long Updated);

    private const double StartBalance = 10000;

    public static void Map(WebApplication app)
    {
        var orders = new List<Order>();
        var positions = new Dictionary<string, Position>();
        var leverages = new Dictionary<string, double>();

        var market = app.MapGroup("/v5/market");
        market.MapGet("/tickers", (HttpContext ctx) => Query(ctx, Tickers));
        market.MapGet("/kline", (HttpContext ctx) => Query(ctx, Klines));
        market.MapGet("/orderbook", (HttpContext ctx) => Query(ctx, OrderBook));
        market.MapGet("/funding/history", (HttpContext ctx) => Query(ctx, Funding));
        market.MapGet("/account-ratio", (HttpContext ctx) => Query(ctx, AccountRatio));
        market.MapGet("/recent-trade", (HttpContext ctx) => Query(ctx, RecentTrades));

        // Only checks that the X-BAPI-API-KEY header is non-empty. The signature, timestamp and
        // recv-window headers are never checked, unlike Bybit, which rejects a request whose
        // signature does not match its key.
        var signed = app.MapGroup("/v5").AddEndpointFilter((context, next) =>
            string.IsNullOrEmpty(context.HttpContext.Request.Headers["X-BAPI-API-KEY"])
                ? ValueTask.FromResult<object?>(Error(10003, "API key is invalid."))
                : next(context));
        signed.MapGet("/account/wallet-balance", (string? accountType) =>
        {
            lock (positions)
            {
                var held = positions.Select(p => (Value: Math.Abs(p.Value.Size) * Price(p.Key, Now), Pnl: p.Value.Size * (Price(p.Key, Now) - p.Value.AvgPrice))).ToList();
                // Initial margin is always a tenth of the position value, whatever leverage was
                // set. The wallet balance stays at StartBalance and cumRealisedPnl stays "0" even
                // after positions close. Bybit, by contrast, sizes margin from leverage and
                // credits realised profit and loss to the balance.
                double im = held.Sum(h => h.Value) / 10, pnl = held.Sum(h => h.Pnl), equity = StartBalance + pnl;
                var coin = new
                {
                    coin = "USDT", equity = Num(equity), usdValue = Num(equity), walletBalance = Num(StartBalance), locked = "0",
                    availableToWithdraw = Num(StartBalance - im), unrealisedPnl = Num(pnl), cumRealisedPnl = "0", totalPositionIM = Num(im),
                    totalOrderIM = "0", borrowAmount = "0", accruedInterest = "0", bonus = "0", marginCollateral = true, collateralSwitch = true,
                };
                var account = new
                {
                    accountType = accountType ?? "UNIFIED", totalEquity = Num(equity), totalWalletBalance = Num(StartBalance),
                    totalMarginBalance = Num(equity), totalAvailableBalance = Num(equity - im), totalPerpUPL = Num(pnl),
                    totalInitialMargin = Num(im), totalMaintenanceMargin = Num(im / 2), accountIMRate = Num(im / StartBalance),
                    accountMMRate = Num(im / 2 / StartBalance), accountLTV = "0", coin = new[] { coin },
                };
                return Ok(new { list = new[] { account } });
            }
        });
        signed.MapGet("/position/list", (string? category, string? symbol) =>
        {
            lock (positions)
            {
                var symbols = symbol is null ? positions.Keys.ToList() : [symbol];
                var list = symbols.Select(s =>
                {
                    var p = positions.GetValueOrDefault(s) ?? new Position(0, 0, "", "", Now, Now);
                    // The leverage shown is only stored; margin here is still value/10 and
                    // value/20, and liqPrice is always empty, unlike Bybit, which computes margin
                    // from leverage and gives a liquidation price.
                    double mark = Price(s, Now), size = Math.Abs(p.Size);
                    return new
                    {
                        positionIdx = 0, symbol = s, side = p.Size > 0 ? "Buy" : p.Size < 0 ? "Sell" : "", size = Num(size),
                        avgPrice = PriceText(p.AvgPrice), positionValue = Num(size * p.AvgPrice), leverage = Num(leverages.GetValueOrDefault(s, 10)), markPrice = PriceText(mark),
                        liqPrice = "", positionIM = Num(size * mark / 10), positionMM = Num(size * mark / 20), takeProfit = p.TakeProfit,
                        stopLoss = p.StopLoss, trailingStop = "0", unrealisedPnl = Num(p.Size * (mark - p.AvgPrice)), cumRealisedPnl = "0",
                        positionStatus = "Normal", tradeMode = 0, createdTime = $"{p.Created}", updatedTime = $"{p.Updated}",
                    };
                }).ToList();
                return Ok(new { category, list, nextPageCursor = "" });
            }
        });
        signed.MapPost("/position/trading-stop", async (HttpContext ctx) =>
        {
            var body = await ctx.Request.ReadFromJsonAsync<JsonObject>() ?? [];
            var symbol = Str(body["symbol"]);
            lock (positions)
            {
                if (positions.GetValueOrDefault(symbol) is not { Size: not 0 } p)
                    return Error(10001, "can not set tp/sl/ts for zero position");
                positions[symbol] = p with
                {
                    TakeProfit = body["takeProfit"] is { } tp ? Str(tp) : p.TakeProfit,
                    StopLoss = body["stopLoss"] is { } sl ? Str(sl) : p.StopLoss,
                    Updated = Now,
                };
            }
            return Ok(new { });
        });
        signed.MapPost("/position/set-leverage", async (HttpContext ctx) =>
        {
            var body = await ctx.Request.ReadFromJsonAsync<JsonObject>() ?? [];
            // Only buyLeverage is read, and sellLeverage is ignored.
            var symbol = Str(body["symbol"]);
            if (!double.TryParse(Str(body["buyLeverage"]), CultureInfo.InvariantCulture, out var leverage) || leverage < 1)
                return Error(10001, "params error: buyLeverage is invalid");
            lock (positions)
            {
                if (leverages.GetValueOrDefault(symbol, 10) == leverage)
                    return Error(110043, "leverage not modified");
                leverages[symbol] = leverage;
            }
            return Ok(new { });
        });
        signed.MapPost("/order/create", async (HttpContext ctx) =>
        {
            var body = await ctx.Request.ReadFromJsonAsync<JsonObject>() ?? [];
            string category = Str(body["category"]), symbol = Str(body["symbol"]), side = Str(body["side"]), type = Str(body["orderType"]);
            if (!double.TryParse(Str(body["qty"]), CultureInfo.InvariantCulture, out var qty) || qty <= 0 || symbol == "" || side is not ("Buy" or "Sell") || type is not ("Market" or "Limit"))
                return Error(10001, "params error: symbol, side, orderType and qty are required");
            var order = new Order(Guid.NewGuid().ToString(), Str(body["orderLinkId"]), category, symbol);
            // Limit orders are only stored until cancelled and never fill at any price, unlike
            // Bybit. Spot market orders change no balance or position here.
            if (type == "Limit")
                lock (orders) orders.Add(order);
            else if (category != "spot")
                lock (positions)
                {
                    var p = positions.GetValueOrDefault(symbol) ?? new Position(0, 0, "", "", Now, Now);
                    double signedQty = side == "Buy" ? qty : -qty, size = p.Size + signedQty, price = Price(symbol, Now);
                    var avg = size == 0 ? 0 : Math.Sign(size) != Math.Sign(p.Size) ? price
                        : Math.Abs(size) > Math.Abs(p.Size) ? (p.AvgPrice * p.Size + price * signedQty) / size : p.AvgPrice;
                    positions[symbol] = size == 0 ? p with { Size = 0, AvgPrice = 0, TakeProfit = "", StopLoss = "", Updated = Now }
                        : p with { Size = size, AvgPrice = avg, Updated = Now };
                }
            return Ok(new { orderId = order.OrderId, orderLinkId = order.OrderLinkId });
        });
        signed.MapPost("/order/cancel", async (HttpContext ctx) =>
        {
            var body = await ctx.Request.ReadFromJsonAsync<JsonObject>() ?? [];
            lock (orders)
            {
                // Matches on orderId or orderLinkId alone, ignoring category and symbol, which
                // Bybit requires.
                var order = orders.FirstOrDefault(o => o.OrderId == Str(body["orderId"]) || o.OrderLinkId != "" && o.OrderLinkId == Str(body["orderLinkId"]));
                if (order is null)
                    return Error(110001, "Order does not exist.");
                orders.Remove(order);
                return Ok(new { orderId = order.OrderId, orderLinkId = order.OrderLinkId });
            }
        });
        signed.MapPost("/order/cancel-all", async (HttpContext ctx) =>
        {
            var body = await ctx.Request.ReadFromJsonAsync<JsonObject>() ?? [];
            lock (orders)
            {
                var cancelled = orders.Where(o => o.Category == Str(body["category"]) && (body["symbol"] is null || o.Symbol == Str(body["symbol"]))).ToList();
                orders.RemoveAll(cancelled.Contains);
                return Ok(new { list = cancelled.Select(o => new { orderId = o.OrderId, orderLinkId = o.OrderLinkId }).ToList(), success = "1" });
            }
        });
    }

    private static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    private static IResult Ok(object result) => Results.Json(new { retCode = 0, retMsg = "OK", result, retExtInfo = new { }, time = Now });

    private static IResult Error(int code, string message) => Results.Json(new { retCode = code, retMsg = message, result = new { }, retExtInfo = new { }, time = Now });

    private static string Num(double value, int decimals = 8) =>
        Math.Round(value, decimals).ToString("0.########", CultureInfo.InvariantCulture);

    private static string PriceText(double price) => Num(price, price >= 1000 ? 2 : price >= 10 ? 3 : price >= 1 ? 4 : 6);

    /// <summary>The symbol's price at a moment: a level from its hash, a daily swing and a faster ripple.</summary>
    private static double Price(string symbol, long ms)
    {
        var h = StandIn.Hash(symbol);
        var level = Math.Pow(10, h % 5) * (1 + h / 7 % 1000 / 1000.0);
        var minutes = ms / 60000.0;
        return level * (1 + 0.05 * Math.Sin(minutes / 1440 * 2 * Math.PI + h % 7) + 0.01 * Math.Sin(minutes / 37 + h % 11));
    }

    /// <summary>A fraction in [0, 1) that stays the same for the same key.</summary>
    private static double Noise(string key) => StandIn.Hash(key) % 10000 / 10000.0;

    /// <summary>Answers a market call after checking its category; an answer that is an IResult is an error.</summary>
    private static IResult Query(HttpContext ctx, Func<string, string, int, IQueryCollection, object> answer)
    {
        var q = ctx.Request.Query;
        string category = q["category"].ToString(), symbol = q["symbol"].ToString();
        if (category is not ("spot" or "linear" or "inverse" or "option"))
            return Error(10001, "params error: category is invalid");
        int.TryParse(q["limit"], out var limit);
        var result = answer(category, symbol, limit, q);
        return result as IResult ?? Ok(result);
    }

    private static object Tickers(string category, string symbol, int limit, IQueryCollection q)
    {
        // Without a symbol, only these four fixed symbols are returned, unlike Bybit, which lists
        // every symbol in the category.
        var symbols = symbol != "" ? [symbol] : new[] { "BTCUSDT", "ETHUSDT", "SOLUSDT", "XRPUSDT" };
        long now = Now, dayAgo = now - 86_400_000;
        var list = symbols.Select(s =>
        {
            double last = Price(s, now), before = Price(s, dayAgo), spread = last * 0.0001;
            var range = Enumerable.Range(0, 25).Select(i => Price(s, dayAgo + i * 3_600_000L)).Append(last).ToList();
            var volume = (1 + Noise(s + now / 3_600_000)) * 1_000_000 / last;
            var ticker = new JsonObject
            {
                ["symbol"] = s, ["lastPrice"] = PriceText(last), ["bid1Price"] = PriceText(last - spread), ["bid1Size"] = Num(1 + Noise(s + "b")),
                ["ask1Price"] = PriceText(last + spread), ["ask1Size"] = Num(1 + Noise(s + "a")), ["prevPrice24h"] = PriceText(before),
                ["price24hPcnt"] = Num(last / before - 1, 4), ["highPrice24h"] = PriceText(range.Max()), ["lowPrice24h"] = PriceText(range.Min()),
                ["volume24h"] = Num(volume, 4), ["turnover24h"] = Num(volume * last, 4),
            };
            if (category != "spot")
            {
                ticker["markPrice"] = PriceText(last);
                ticker["indexPrice"] = PriceText(last * 0.9999);
                ticker["fundingRate"] = Num(FundingRate(s, now), 6);
                ticker["openInterest"] = Num(volume * 0.4, 4);
                ticker["openInterestValue"] = Num(volume * 0.4 * last, 2);
                ticker["nextFundingTime"] = $"{(now / 28_800_000 + 1) * 28_800_000}";
            }
            return ticker;
        });
        return new { category, list };
    }

    private static object Klines(string category, string symbol, int limit, IQueryCollection q)
    {
        limit = limit is > 0 and <= 1000 ? limit : 200;
        string interval = q["interval"].ToString();
        long end = long.TryParse(q["end"], out var e) ? Math.Min(e, Now) : Now;
        long from = long.TryParse(q["start"], out var s) ? s : 0;
        var starts = new List<(long Start, long End)>();
        var month = DateTimeOffset.FromUnixTimeMilliseconds(end);
        month = new DateTimeOffset(month.Year, month.Month, 1, 0, 0, 0, TimeSpan.Zero);
        long step = interval switch { "D" => 1440, "W" => 10080, "M" => 0, "1" or "3" or "5" or "15" or "30" or "60" or "120" or "240" or "360" or "720" => long.Parse(interval), _ => -1 } * 60_000;
        if (step < 0)
            return Error(10001, "params error: interval is invalid");
        const long monday = 4 * 86_400_000L; // 1970-01-05, the first Monday
        long t = interval == "W" ? (end - monday) / step * step + monday : step > 0 ? end / step * step : 0;
        for (int i = 0; i < limit; i++)
        {
            (long start, long stop) = step > 0 ? (t - i * step, t - i * step + step)
                : (month.AddMonths(-i).ToUnixTimeMilliseconds(), month.AddMonths(1 - i).ToUnixTimeMilliseconds());
            if (start < from)
                break;
            starts.Add((start, stop));
        }
        var list = starts.Select(c =>
        {
            double open = Price(symbol, c.Start), close = Price(symbol, Math.Min(c.End, Now)), mid = Price(symbol, (c.Start + Math.Min(c.End, Now)) / 2);
            double high = Math.Max(Math.Max(open, close), mid) * (1 + Noise(symbol + c.Start) * 0.002), low = Math.Min(Math.Min(open, close), mid) * (1 - Noise(symbol + c.End) * 0.002);
            var volume = (1 + Noise($"{symbol}v{c.Start}")) * (c.End - c.Start) / 60_000 * 1000 / open;
            return new[] { $"{c.Start}", PriceText(open), PriceText(high), PriceText(low), PriceText(close), Num(volume, 4), Num(volume * (open + close) / 2, 4) };
        });
        return new { category, symbol, list };
    }

    private static object OrderBook(string category, string symbol, int limit, IQueryCollection q)
    {
        limit = limit is > 0 and <= 500 ? limit : 25;
        long now = Now;
        double mid = Price(symbol, now), tick = mid * 0.0001;
        string[][] Side(int sign, string key) => Enumerable.Range(1, limit)
            .Select(i => new[] { PriceText(mid + sign * i * tick), Num(0.1 + Noise($"{symbol}{key}{i}{now / 1000}") * 5, 4) }).ToArray();
        return new { s = symbol, b = Side(-1, "b"), a = Side(1, "a"), ts = now, u = now / 100, seq = now / 10, cts = now };
    }

    private static double FundingRate(string symbol, long ms) => 0.0001 * (1 + Math.Sin(ms / 28_800_000.0 + StandIn.Hash(symbol) % 13));

    private static object Funding(string category, string symbol, int limit, IQueryCollection q)
    {
        limit = limit is > 0 and <= 200 ? limit : 200;
        long last = Now / 28_800_000 * 28_800_000;
        var list = Enumerable.Range(0, limit).Select(i => last - i * 28_800_000L)
            .Select(t => new { symbol, fundingRate = Num(FundingRate(symbol, t), 6), fundingRateTimestamp = $"{t}" });
        return new { category, list };
    }

    private static object AccountRatio(string category, string symbol, int limit, IQueryCollection q)
    {
        limit = limit is > 0 and <= 500 ? limit : 50;
        var period = q["period"].ToString();
        long step = period switch { "5min" => 5, "15min" => 15, "30min" => 30, "1h" => 60, "4h" => 240, "1d" => 1440, _ => 60 } * 60_000;
        long last = Now / step * step;
        var list = Enumerable.Range(0, limit).Select(i => last - i * step).Select(t =>
        {
            var buy = Math.Round(0.5 + 0.2 * Math.Sin(t / 3_600_000.0 + StandIn.Hash(symbol) % 5), 4);
            return new { symbol, buyRatio = Num(buy, 4), sellRatio = Num(1 - buy, 4), timestamp = $"{t}" };
        });
        return new { list, nextPageCursor = "" };
    }

    private static object RecentTrades(string category, string symbol, int limit, IQueryCollection q)
    {
        // Spot accepts a limit up to 1000 here, whereas Bybit caps spot recent trades at 60.
        limit = limit is > 0 and <= 1000 ? limit : category == "spot" ? 60 : 500;
        long last = Now / 1500 * 1500;
        var list = Enumerable.Range(0, limit).Select(i => last - i * 1500L).Select(t => new
        {
            execId = new Guid(MD5.HashData(Encoding.UTF8.GetBytes($"{symbol}{t}"))).ToString(),
            symbol,
            price = PriceText(Price(symbol, t)),
            size = Num(0.001 + Noise($"{symbol}s{t}") * 2, 4),
            side = StandIn.Hash($"{symbol}{t}") % 2 == 0 ? "Buy" : "Sell",
            time = $"{t}",
            isBlockTrade = false,
        });
        return new { category, list };
    }
}
