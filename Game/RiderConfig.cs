using System.Collections.Generic;

/// <summary>
/// The riders' table (Resources/config/riderCfg.json): where their model bundles are downloaded
/// from (RiderModelManager) and the riders, by item id from 930.
/// </summary>
public class RiderConfig
{
	public string mServerURL;
	public List<Rider> mRiders = new List<Rider>();
}
