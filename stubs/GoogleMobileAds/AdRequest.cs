// Stand-in for GoogleMobileAds.Api.AdRequest: a request for an ad.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }
}
