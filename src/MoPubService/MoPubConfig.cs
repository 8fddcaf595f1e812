/*
 * Ad configuration type that adds no members to Advertisement.AdConfig.
 */
using UnityEngine;

namespace MoPubService
{
    public class MoPubConfig : Advertisement.AdConfig
    {
    }
}
