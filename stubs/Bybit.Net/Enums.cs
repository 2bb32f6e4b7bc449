// Replaces Bybit.Net.Enums (package not served here): only the members the skills name or parse.
namespace Bybit.Net.Enums;

public enum Category { Linear }

public enum AccountType { Unified }

public enum PositionIdx { OneWayMode = 0 }

public enum OrderSide { Buy, Sell }

public enum NewOrderType { Market, Limit }

public enum TimeInForce { GoodTillCanceled, ImmediateOrCancel, FillOrKill, PostOnly }

/// <summary>Values are seconds.</summary>
public enum KlineInterval
{
    OneMinute = 60, FiveMinutes = 300, FifteenMinutes = 900, ThirtyMinutes = 1800,
    OneHour = 3600, FourHours = 14400, OneDay = 86400
}

/// <summary>Values are seconds.</summary>
public enum DataPeriod
{
    FiveMinutes = 300, FifteenMinutes = 900, ThirtyMinutes = 1800, OneHour = 3600, FourHours = 14400, OneDay = 86400
}
