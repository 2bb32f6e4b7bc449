/*
 * Exposes callable functions that all act on one linear futures symbol through a single REST
 * client, built once per instance with fixed credentials against the test network. Each function
 * awaits one client call and checks its Success flag; order creation may first set the leverage.
 * On success it returns the response data as indented JSON, and on failure a Korean error line
 * holding the exchange's message. Exceptions are caught and also returned as text, so a caller
 * always gets a string. String inputs are parsed and checked before any request is sent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ValteTor.Core;
using Newtonsoft.Json;
using Bybit.Net;
using Bybit.Net.Clients;
using Bybit.Net.Objects.Options;
using Bybit.Net.Enums;
using Bybit.Net.Objects.Models.V5;
using CryptoExchange.Net.Authentication;

namespace ValteTor.Skill;

public sealed class TradeSkill
{
    /// <summary>
    /// Created in the constructor and shared by every function, so all requests use the same
    /// credentials and environment.
    /// </summary>
    private readonly BybitRestClient _client;
    /// <summary>
    /// Every position, order and cancel call passes this symbol with the linear category, so
    /// changing it retargets all functions at once.
    /// </summary>
    private const string SYMBOL = "BTCUSDT";
    private const string API_KEY = "YOUR_API_KEY";
    private const string SECRET_KEY = "YOUR_SECRET_KEY";

    public TradeSkill()
    {
        _client = new BybitRestClient(options =>
        {
            options.ApiCredentials = new ApiCredentials(API_KEY, SECRET_KEY);
            options.Environment = Setting.Instance.AIService.ServiceEndpoint is { Length: > 0 } endpoint ? BybitEnvironment.CreateCustom("ServiceEndpoint", endpoint) : BybitEnvironment.Testnet; // 테스트넷 설정
        });
    }

    [Function]
    [Description("USDT 잔고를 조회합니다.")]
    public async Task<string> GetUSDTBalance()
    {
        try
        {
            var result = await _client.V5Api.Account.GetBalancesAsync(AccountType.Unified);
            if (result.Success)
            {
                // Only the first account entry is examined, and within it the USDT asset is picked
                // by an exact, case-sensitive name match.
                var balance = result.Data.List.FirstOrDefault();
                if (balance != null)
                {
                    var usdtAsset = balance.Assets.FirstOrDefault(a => a.Asset == "USDT");
                    if (usdtAsset != null)
                    {
                        return JsonConvert.SerializeObject(usdtAsset, Formatting.Indented);
                    }
                }
                // Returned both when no account entry exists and when the entry has no USDT asset.
                return $"USDT 잔고가 없습니다.";
            }
            // Error can be null on a failed result, so the message falls back to an unknown-error
            // text.
            return $"오류: 잔고 조회 실패 - {result.Error?.Message ?? "알 수 없는 오류"}";
        }
        catch (Exception ex)
        {
            return $"예외 발생: 잔고 조회 중 오류 - {ex.Message}";
        }
    }

    [Function]
    [Description("현재 포지션을 조회합니다.")]
    public async Task<string> GetPosition()
    {
        try
        {
            var result = await _client.V5Api.Trading.GetPositionsAsync(Category.Linear, symbol: SYMBOL);
            if (result.Success)
            {
                // Only the first position returned for the symbol is serialized, and an empty list
                // gives the no-position message.
                var position = result.Data.List.FirstOrDefault();
                return position != null
                    ? JsonConvert.SerializeObject(position, Formatting.Indented)
                    : $"포지션이 없습니다.";
            }
            return $"오류: 포지션 조회 실패 - {result.Error?.Message ?? "알 수 없는 오류"}";
        }
        catch (Exception ex)
        {
            return $"예외 발생: 포지션 조회 중 오류 - {ex.Message}";
        }
    }

    [Function]
    [Description("선물 주문을 생성합니다.")]
    public async Task<string> CreateOrder(
        [Description("주문 방향 (Buy/Sell)")] string side,
        [Description("주문 수량")] string quantity,
        [Description("주문 가격 (지정가 주문인 경우)")] string price = null,
        [Description("주문 유형 (Market/Limit)")] string orderType = "Market",
        [Description("주문 유효 시간 (지정가 주문인 경우)")] string timeInForce = null,
        [Description("레버리지 (1-100)")] string leverage = null)
    {
        try
        {
            // Parsing ignores case, so "buy" and "BUY" both work. The inputs are checked in order,
            // and the first bad one returns its error before any request is made.
            if (!Enum.TryParse<OrderSide>(side, true, out var orderSide))
            {
                return "오류: 잘못된 주문 방향입니다. (Buy/Sell)";
            }

            // The invariant culture makes "0.001" parse as one thousandth on any machine locale,
            // and NumberStyles.Any also accepts signs and thousands separators.
            if (!decimal.TryParse(quantity, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimal orderQuantity))
            {
                return "오류: 잘못된 주문 수량입니다.";
            }

            decimal? orderPrice = null;
            // Price stays null when it is omitted, so a market order can be sent without one.
            if (price != null)
            {
                if (!decimal.TryParse(price, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimal parsedPrice))
                {
                    return "오류: 잘못된 주문 가격입니다.";
                }
                orderPrice = parsedPrice;
            }

            if (!Enum.TryParse<NewOrderType>(orderType, true, out var parsedOrderType))
            {
                return "오류: 잘못된 주문 유형입니다. (Market/Limit)";
            }

            TimeInForce? parsedTimeInForce = null;
            if (timeInForce != null)
            {
                if (!Enum.TryParse(timeInForce, true, out TimeInForce timeInForceValue))
                {
                    return "오류: 잘못된 주문 유효 시간입니다.";
                }
                parsedTimeInForce = timeInForceValue;
            }

            // 레버리지 설정
            decimal? leverageValue = null;
            // A leverage value sets the symbol's buy and sell leverage before the order. If that
            // request fails (other than for a leverage already set), the order is never placed.
            if (leverage != null)
            {
                if (!decimal.TryParse(leverage, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimal parsedLeverage))
                {
                    return "오류: 잘못된 레버리지입니다.";
                }
                leverageValue = parsedLeverage;

                var leverageResult = await _client.V5Api.Account.SetLeverageAsync(Category.Linear, SYMBOL, parsedLeverage, parsedLeverage);
                // 110043: leverage not modified (already the given value).
                if (!leverageResult.Success && leverageResult.Error?.Code != 110043)
                {
                    return $"오류: 레버리지 설정 실패 - {leverageResult.Error?.Message ?? "알 수 없는 오류"}";
                }
            }


            // 주문 생성
            var result = await _client.V5Api.Trading.PlaceOrderAsync(
                Category.Linear,
                SYMBOL,
                orderSide,
                parsedOrderType,
                orderQuantity,
                orderPrice,
                timeInForce: parsedTimeInForce);

            // The order response is returned as JSON, which gives the caller the order ID that
            // CancelOrder needs.
            if (result.Success)
            {
                return JsonConvert.SerializeObject(result.Data, Formatting.Indented);
            }
            return $"오류: 주문 생성 실패 - {result.Error?.Message ?? "알 수 없는 오류"}";
        }
        catch (Exception ex)
        {
            return $"예외 발생: 주문 생성 중 오류 - {ex.Message}";
        }
    }

    [Function]
    [Description("주문을 취소합니다.")]
    public async Task<string> CancelOrder(
        [Description("취소할 주문 ID")] string orderId)
    {
        try
        {
            // The order ID is passed on as given, so an ID the exchange rejects is reported
            // through the failure text below.
            var result = await _client.V5Api.Trading.CancelOrderAsync(Category.Linear, SYMBOL, orderId);
            if (result.Success)
            {
                return JsonConvert.SerializeObject(result.Data, Formatting.Indented);
            }
            return $"오류: 주문 취소 실패 - {result.Error?.Message ?? "알 수 없는 오류"}";
        }
        catch (Exception ex)
        {
            return $"예외 발생: 주문 취소 중 오류 - {ex.Message}";
        }
    }

    [Function]
    [Description("모든 주문을 취소합니다.")]
    public async Task<string> CancelAllOrders()
    {
        try
        {
            // Cancels only the open orders for this symbol, leaving orders on other pairs
            // untouched.
            var result = await _client.V5Api.Trading.CancelAllOrderAsync(Category.Linear, SYMBOL);
            if (result.Success)
            {
                return JsonConvert.SerializeObject(result.Data, Formatting.Indented);
            }
            return $"오류: 주문 전체 취소 실패 - {result.Error?.Message ?? "알 수 없는 오류"}";
        }
        catch (Exception ex)
        {
            return $"예외 발생: 주문 전체 취소 중 오류 - {ex.Message}";
        }
    }
}
