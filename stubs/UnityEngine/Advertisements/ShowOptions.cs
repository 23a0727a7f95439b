// Stand-in for Unity Ads: ShowOptions, the callback told how showing an ad ended.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
