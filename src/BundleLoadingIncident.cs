/// <summary>
/// Error incident that, when shown, loads its bundle with a display on App's coroutine runner and
/// then restarts the app.
/// </summary>
public class BundleLoadingIncident : ErrorIncident
{
	private string bundleIdToLoad;
	
	public BundleLoadingIncident(string bundleId) : base(31, null, null)
	{
		bundleIdToLoad = bundleId;
	}

	public override void Show()
	{
		App.Instance.StartCoroutine(ResourceLoader.Instance.Bundles.LoadBundleWithDisplay(bundleIdToLoad, 
		()=>
		{
			App.Instance.Restart();
		}));
	}
}
