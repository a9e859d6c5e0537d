using System;

/// <summary>
/// Stamina: the PHYSICAL item's count. Below the limit it comes back one point every
/// RECOVER_SECONDS of the device clock (counted from the saved time of the last point, so it
/// recovers while the game is closed too). More is bought by money (ModelLeveBuyPhysicalPanel), points
/// or permanent stamina, which never runs short.
/// </summary>
public class PhysicalSystem
{
    public const int PHYSICAL_LIMIT = 40;
    public const int RECOVER_SECONDS = 300;
    private const string RECOVER_KEY = "physical_recover_from";
    private const string PERMANENT_KEY = "physical_permanent";

    private static PhysicalSystem s_instance;

    public static PhysicalSystem instance
    {
        get
        {
            if (s_instance == null) s_instance = new PhysicalSystem();
            return s_instance;
        }
    }

    private static long Now
    {
        get { return DateTime.Now.Ticks / TimeSpan.TicksPerSecond; }
    }

    /// <summary>Adds the points recovered since the last one and returns the count.</summary>
    public int getPhysicalPoint()
    {
        Item physical = ItemManager.instance.GetItem(ItemID.PHYSICAL);
        if (isPermanent() || physical.Count >= PHYSICAL_LIMIT)
        {
            if (isPermanent() && physical.Count < PHYSICAL_LIMIT)
            {
                ItemManager.instance.AddItem(ItemID.PHYSICAL, PHYSICAL_LIMIT - physical.Count);
            }
            // The clock stands at now while full. The map's stamina widget reads this five times a
            // second, so the saved time is written only when it has moved on.
            string now = Now.ToString();
            if (PlayerUtils.GetString(RECOVER_KEY, "") != now)
            {
                PlayerUtils.Save(RECOVER_KEY, now);
            }
            return physical.Count;
        }
        long from = RecoverFrom();
        int recovered = (int)((Now - from) / RECOVER_SECONDS);
        if (recovered > 0)
        {
            int add = Math.Min(recovered, PHYSICAL_LIMIT - physical.Count);
            ItemManager.instance.AddItem(ItemID.PHYSICAL, add);
            // At the limit the clock restarts; below it the part-way point keeps counting.
            PlayerUtils.Save(RECOVER_KEY, (physical.Count >= PHYSICAL_LIMIT ? Now : from + (long)recovered * RECOVER_SECONDS).ToString());
        }
        return physical.Count;
    }

    public int getPhysicalLimit()
    {
        return PHYSICAL_LIMIT;
    }

    /// <summary>Seconds until the next point comes back (0 at the limit).</summary>
    public int getPhysicalRecoverRemainTime()
    {
        if (getPhysicalPoint() >= PHYSICAL_LIMIT)
        {
            return 0;
        }
        return (int)(RECOVER_SECONDS - (Now - RecoverFrom()));
    }

    private long RecoverFrom()
    {
        long from;
        if (!long.TryParse(PlayerUtils.GetString(RECOVER_KEY, ""), out from))
        {
            from = Now;
            PlayerUtils.Save(RECOVER_KEY, from.ToString());
        }
        return from;
    }

    /// <summary>Adds the points of stamina bought (paid by money).</summary>
    public bool buyPhysicalByPoint(int point)
    {
        ItemManager.instance.AddItem(ItemID.PHYSICAL, point);
        return true;
    }

    public bool buyPermanent()
    {
        if (isPermanent())
        {
            return true;
        }
        PlayerUtils.Save(PERMANENT_KEY, 1);
        getPhysicalPoint();
        return true;
    }

    public bool isPermanent()
    {
        return PlayerUtils.GetInt(PERMANENT_KEY, 0) == 1;
    }
}
