// Stand-in for the Google Mobile Ads (AdMob) plugin's banner, an ad service that can't be reached here:
// it serves no ad and records whether the banner is shown (BannerView.showing).
namespace GoogleMobileAds.Api
{
  public class AdSize
  {
    public static readonly AdSize SmartBanner = new AdSize();
  }

  public class AdRequest
  {
    public class Builder
    {
      public AdRequest Build()
      {
        return new AdRequest();
      }
    }
  }

  public class BannerView
  {
    public static bool showing;

    public BannerView(string adUnitId, AdSize adSize, AdPosition position) {}

    public void LoadAd(AdRequest request) {}

    public void Show()
    {
      showing = true;
    }

    public void Hide()
    {
      showing = false;
    }
  }
}
