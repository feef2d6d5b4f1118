// Plain stand-in for the Cytaren ads SDK: an ad service is not rebuilt, so no ad is ever shown.
public class CytarenSdk
{
	public static readonly CytarenSdk Instance = new CytarenSdk();

	public void ShowInterstitial()
	{
	}
}
