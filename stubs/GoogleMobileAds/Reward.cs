// Stand-in for GoogleMobileAds.Api.Reward: what a watched rewarded ad pays.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
    }
}
