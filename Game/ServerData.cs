using System.Collections.Generic;

/// <summary>
/// The server's dynamic parameters (name to value), which tune prices, odds and offers. The game
/// fills nothing itself: on a device with no network the table stays empty and each caller's own
/// default applies. autoPayPropLevelIds, the levels that offer the prop gift on their own, stays
/// null (no list: every level does).
/// </summary>
public static class ServerData
{
    public static Dictionary<string, string> Dynamicparams = new Dictionary<string, string>();
    public static List<int> autoPayPropLevelIds;
}
