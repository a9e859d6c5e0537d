using System.Collections.Generic;

/// <summary>
/// The server's dynamic parameters (name to value), which tune prices, odds and offers. The game
/// fills nothing itself: on a device with no network the table stays empty and each caller's own
/// default applies.
/// </summary>
public static class ServerData
{
    public static Dictionary<string, string> Dynamicparams = new Dictionary<string, string>();
}
