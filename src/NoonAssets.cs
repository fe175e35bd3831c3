using Soomla.Store;

/// <summary>
/// The store's assets: the one lifetime good that removes the ads.
/// </summary>
public class NoonAssets : IStoreAssets
{
	public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
		"No Ads",
		"No more ads",
		"no_ads",
		new PurchaseWithMarket("no_ads", 0.99));

	public int GetVersion()
	{
		return 0;
	}

	public VirtualGood[] GetGoods()
	{
		return new VirtualGood[] { NO_ADS_LTVG };
	}
}
