// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// Device kinds the game's hardware table knows: the iOS generations, Android and other.
    /// </summary>
    public enum DeviceType
    {
        Other = 0,
        Android,
        AppleTV,
        iOSUnknown,
        iPhone,
        iPhone3G,
        iPhone3GS,
        iPhone4,
        iPhone4S,
        iPhone5,
        iPhone5c,
        iPhone5s,
        iPhone6,
        iPhone6Plus,
        iPhoneUnknown,
        iPodTouch1Gen,
        iPodTouch2Gen,
        iPodTouch3Gen,
        iPodTouch4Gen,
        iPodTouch5Gen,
        iPodTouchUnknown,
        iPad1Gen,
        iPad2Gen,
        iPad3Gen,
        iPad4Gen,
        iPad5Gen,
        iPadMini1Gen,
        iPadMini2Gen,
        iPadUnknown
    }
}
