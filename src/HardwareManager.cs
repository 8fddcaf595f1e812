/*
 * Collects device facts once, when the singleton is first built through Instance, and answers
 * later queries from cached fields or live Unity calls. The constructor fills a table that maps
 * DeviceType to memory in MB, then calls DetectHardwareInfo. That sets the device type, derives
 * the resolution tier and aspect ratio from the screen, loads the locale, and looks up this
 * device's memory in the table. The table must therefore be filled before that lookup. Tier,
 * ratio, locale and memory stay fixed after construction, while orientation, reachability, screen
 * size and tablet checks read Unity's Screen and Application values on every call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class is a singleton manager that detects device specific information as well as
/// contains helper methods to return information about a device.
/// </summary>
public class HardwareManager
{
    /// <summary>
    /// Set by the constructor itself, so Instance only has to call new; a second construction logs
    /// an error and returns before any field setup, leaving the first instance in place.
    /// </summary>
    private static HardwareManager m_Instance = null;
    
    /// <summary>
    /// Resolution tiers picked in CalculateResolutionAndRatio from the longer screen side.
    /// </summary>
    public enum eScreenResolutionType
    {
        REZ_1X 	= 0,
        REZ_2X 	= 1,
        REZ_4X 	= 2
    }
    
    /// <summary>
    /// Diagonal in inches above which IsTablet reports a tablet; the comparison is strict, so
    /// exactly 6.0 counts as a phone.
    /// </summary>
    private const float TABLET_MIN_SIZE = 6.0f;
    /// <summary>
    /// Pixel limits on the longer screen side: up to 480 is 1x, up to 1536 is 2x, and anything
    /// larger is 4x.
    /// </summary>
    private const int RESOLUTION_BASE_1X = 480;
    private const int RESOLUTION_BASE_2X = 1536;	//768 * 2
    private const string DEFAULT_LOCALE = "en_US";
    private const string DEFAULT_LANGUAGE = "EN";
    private const string INTERNAL_DEVICE_NAME_PREFIX = "LANDANO-";
    private const string INTERNAL_DEVICE_FILENAME = "internaldevice";
    
    /// <summary>
    /// Long-side-over-short-side ratios for comparing with ScreenRatio, which is always expressed
    /// the same way and so is at least 1.
    /// </summary>
    public const float RATIO_16_9 = 1.7777f;
    public const float RATIO_3_2 = 1.50f;
    public const float RATIO_4_3 = 1.3333f;

    private eScreenResolutionType m_ScreenResolutionType;
    private float 			  m_ScreenRatio;
    private string			  m_HardwareLocale;
    private string			  m_HardwareLanguage;
    /// <summary>
    /// Memory in MB for the detected device type, copied from m_DeviceMemoryMap at construction and
    /// used as the baseline in the memory comparisons.
    /// </summary>
    private int				  m_HardwareMemory;
    
    private DeviceType m_DeviceType;

    /// <summary>
    /// Values are memory in MB; Add throws on a repeated key, so each type may appear only once,
    /// and reading a type that was never added throws KeyNotFoundException.
    /// </summary>
    private Dictionary<DeviceType,int> m_DeviceMemoryMap = new Dictionary<DeviceType,int>();

    /// <summary>
    /// Scanned linearly by IsIPhoneOrIPod; a type counts only if it is listed here exactly.
    /// </summary>
    DeviceType[] m_PhoneDevices = {
            DeviceType.iPhone,
            DeviceType.iPhone3G,
            DeviceType.iPhone3GS,                        
            DeviceType.iPhone4,
            DeviceType.iPhone4S,
            DeviceType.iPhone5,
            DeviceType.iPhone5c,
            DeviceType.iPhone5s,
            DeviceType.iPhoneUnknown, 
            DeviceType.iPodTouch1Gen,
            DeviceType.iPodTouch2Gen,                  
            DeviceType.iPodTouch3Gen,
            DeviceType.iPodTouch4Gen,
            DeviceType.iPodTouch5Gen,           
            DeviceType.iPodTouchUnknown
    };

    private HardwareManager()
    {
        if ( m_Instance != null ) 
        {
            UnityEngine.Debug.LogError("Cannot have two instances of the HardwareManager singleton.");
            return;
        }
        else
        {
            m_Instance = this;
        }

        //Setup the device memory list
        m_DeviceMemoryMap.Add(DeviceType.Android					, SystemInfo.systemMemorySize);

        // The Android entry added just above holds the memory Unity reports for the running
        // device, while these fixed entries give one figure per model tier.
        m_DeviceMemoryMap.Add(DeviceType.iPhone						, 128);
        m_DeviceMemoryMap.Add(DeviceType.iPhone3G, 					128);
        m_DeviceMemoryMap.Add(DeviceType.iPodTouch1Gen, 			128);
        m_DeviceMemoryMap.Add(DeviceType.iPodTouch2Gen, 			128);

        m_DeviceMemoryMap.Add(DeviceType.iPhone3GS, 				256);
        m_DeviceMemoryMap.Add(DeviceType.iPodTouch3Gen, 			256);
        m_DeviceMemoryMap.Add(DeviceType.iPodTouch4Gen, 			256);
        m_DeviceMemoryMap.Add(DeviceType.iPad1Gen, 					256);

        m_DeviceMemoryMap.Add(DeviceType.iPodTouch5Gen,			 	512);
        m_DeviceMemoryMap.Add(DeviceType.iPodTouchUnknown, 			512);
        m_DeviceMemoryMap.Add(DeviceType.iPhone4,					512);
        m_DeviceMemoryMap.Add(DeviceType.iPhone4S,					512);
        m_DeviceMemoryMap.Add(DeviceType.iPad2Gen,					512);
        m_DeviceMemoryMap.Add(DeviceType.iPadMini1Gen,				512);

        m_DeviceMemoryMap.Add(DeviceType.iPadMini2Gen,				1024);
        m_DeviceMemoryMap.Add(DeviceType.iPadUnknown,				1024);
        m_DeviceMemoryMap.Add(DeviceType.iPad3Gen,					1024);
        m_DeviceMemoryMap.Add(DeviceType.iPad4Gen,					1024);
        m_DeviceMemoryMap.Add(DeviceType.iPad5Gen,					1024);
        m_DeviceMemoryMap.Add(DeviceType.iPhone5,					1024);
        m_DeviceMemoryMap.Add(DeviceType.iPhone5s,					1024);
        m_DeviceMemoryMap.Add(DeviceType.iPhone5c,					1024);
        m_DeviceMemoryMap.Add(DeviceType.iPhone6,					1024);
        m_DeviceMemoryMap.Add(DeviceType.iPhone6Plus,				1024);
        m_DeviceMemoryMap.Add(DeviceType.iPhoneUnknown,				1024);
        m_DeviceMemoryMap.Add(DeviceType.iOSUnknown,				1024);
        m_DeviceMemoryMap.Add(DeviceType.Other, 					1024);

        m_DeviceMemoryMap.Add(DeviceType.AppleTV, 					2048);

        // Must run last, because it reads m_DeviceMemoryMap and needs the table above to be
        // complete.
        DetectHardwareInfo();
    }

    ~HardwareManager()
    {
        m_DeviceMemoryMap.Clear();
        m_DeviceMemoryMap = null;
        m_Instance = null;
    }

    public static HardwareManager Instance
    {
        get
        {
            if ( m_Instance == null ) 
            {
                // The result is discarded because the constructor stores itself in m_Instance.
                new HardwareManager();
            }
			
            return m_Instance;
        }
    }

    /// <summary>
    /// Determines if the HardwareManager Instance is null.
    /// </summary>
    /// <value>True if the instance is null, false if otherwise.</value>
    public static bool IsInstanceNull
    {
        get 
        { 
            return m_Instance == null;
        }
    }

    /// <summary>
    /// Determines whether this device is an internal device or not.
    /// </summary>
    /// <returns><c>true</c> if this instance is internal device; otherwise, <c>false</c>.</returns>
    public bool IsInternalDevice
    {
        get
        {
            return HasDeviceNamePrefix(INTERNAL_DEVICE_NAME_PREFIX);
        }
    }

    /// <summary>
    /// Gets the device screen's ratio.  This is returned as a float representation of the ratio of the longer side to
    /// the shorter side, for example: 320x480 == 1.5.  It is only calculated once in the manager and is not expected to change.
    /// </summary>
    /// <value>The screen ratio.</value>
    public float ScreenRatio
    {
        get { return m_ScreenRatio; }
    }

    /// <summary>
    /// Gets the device screen's resolution type as one of the following: REZ_1X, REZ_2X, REZ_4X.
    /// </summary>
    /// <value>The type of the screen resolution.</value>
    public eScreenResolutionType ScreenResolutionType 
    {
        get { return m_ScreenResolutionType; }
    }

    /// <summary>
    /// Gets the locale determined by the hardware being used.
    /// </summary>
    /// <value>The hardware locale.</value>
    public string HardwareLocale
    {
        get { return m_HardwareLocale; }
    }
     
    /// <summary>
    /// Gets the hardware language cast to upper case.
    /// </summary>
    /// <value>The hardware language.</value>
    public string HardwareLanguage
    {
        // Uppercased on every read rather than when stored.
        get { return m_HardwareLanguage.ToUpper(); }
    }

    public DeviceType HardwareDeviceType
    {
        get 
        { 
            return m_DeviceType;
        }
    }
    /// <summary>
    /// Determines whether this device is an iPhone or an iPod.
    /// </summary>
    /// <returns><c>true</c> if this device is an iPhone or an iPod; otherwise, <c>false</c>.</returns>
    public bool IsIPhoneOrIPod()
    {
        foreach(DeviceType device in m_PhoneDevices)
        {
            if(m_DeviceType == device)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Determines if we are running on the device in 1x resolution.
    /// </summary>
    /// <returns>True if we are in 1x resolution, false otherwise.</returns>
    public bool IsRunning1xResolution()
    {
        return m_ScreenResolutionType == eScreenResolutionType.REZ_1X;
    }

    /// <summary>
    /// Determines if we are running on the device in 2x resolution.
    /// </summary>
    /// <returns>True if we are in 2x resolution, false otherwise.</returns>
    public bool IsRunning2xResolution()
    {
        return m_ScreenResolutionType == eScreenResolutionType.REZ_2X;
    }

    /// <summary>
    /// Determines if we are running on the device in 4x resolution.
    /// </summary>
    /// <returns>True if we are in 4x resolution, false otherwise.</returns>
    public bool IsRunning4xResolution()
    {
        return m_ScreenResolutionType == eScreenResolutionType.REZ_4X;
    }

    /// <summary>
    /// Determines if the devices memory in which the game is running on is <b>worse or equal</b> to the specified devices memory config.
    /// </summary>
    /// <returns>True if the memory of the device is worse or equal to the value of type, false otherwise.</returns>
    /// <param name="type">Type.</param>
    public bool IsWorstOrEqualtInMemoryThen(DeviceType type)
    {
        // True when the reference type's memory is at least this device's memory. Example: a
        // device recorded at 512 MB gives true against iPhone4S (512) and against iPhone5 (1024),
        // while an Android device reporting 2048 MB gives false for both. The type must be a key
        // of m_DeviceMemoryMap.
        return m_DeviceMemoryMap[type] >= m_HardwareMemory;
    }

    public bool IsWorstOrEqualInMemoryThen(int memorySize)
    {
        // Same rule against a raw figure in MB: 1024 against a 1024 MB device gives true, 512
        // gives false.
        return memorySize >= m_HardwareMemory;
    }

    /// <summary>
    /// Determines if the devices memory for which the game is running on is <b>worse or equal</b> to the iPhone 4S.
    /// </summary>
    /// <returns>True if the device is a low end device, false otherwise.</returns>
    public bool IsLowEndDevice()
    {
        // iPhone4S maps to 512, so low end means 512 MB or less.
        return IsWorstOrEqualtInMemoryThen(DeviceType.iPhone4S);
    }

    public bool IsPortrait()
    {
        // Defaults to false, so only Portrait and PortraitUpsideDown report true and every other
        // orientation value falls through as not portrait.
        bool isPortrait = false;

        if (Screen.orientation == ScreenOrientation.Portrait || 
            Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            isPortrait = true;
        }
        else if (Screen.orientation == ScreenOrientation.LandscapeLeft ||
                 Screen.orientation == ScreenOrientation.LandscapeLeft ||
                 Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            isPortrait = false;
        }

        return isPortrait;
    }

    public bool DeviceHasCamera()
    {
        // Starts true, so every type not listed below, Android included, is treated as having a
        // camera.
        bool hasCamera = true;

        switch(m_DeviceType)
        {
        case DeviceType.iPodTouch1Gen:
        case DeviceType.iPodTouch2Gen:
        case DeviceType.iPodTouch3Gen:
        case DeviceType.iPad1Gen:
        case DeviceType.AppleTV:
        case DeviceType.Other:
                hasCamera = false;
            break;
        default:
            break;
        }

        return hasCamera;
    }

    public bool HasInternetConnection()
    {
        NetworkReachability reachability = Application.internetReachability;
        // NotReachable is the only value that yields false.
        return ( reachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
            reachability == NetworkReachability.ReachableViaLocalAreaNetwork
        );
    }

    public Dictionary<string, string> GetDeviceInfo()
    {
        // Built fresh on each call from the current SystemInfo values; the keys are display
        // labels, and numbers are turned into strings.
        Dictionary<string, string> deviceInfo = new Dictionary<string, string>()
        {
            {"Model", SystemInfo.deviceModel},
            {"Operating System", SystemInfo.operatingSystem},
            {"Processor Count", SystemInfo.processorCount.ToString()},
            {"Processor Type", SystemInfo.processorType},
            {"Approximate Memory (MB)", SystemInfo.systemMemorySize.ToString()},
            {"Country Code", NativeLocale.GetCountryCode()}
        };

        return deviceInfo;
    }

    /// <summary>
    /// Gets the approximate device screen size in inches.  This divides the diagonal pixel count by the DPI.
    /// If the DPI is unknown, 1 is returned.
    /// </summary>
    /// <returns>The approximate device screen size in inches.</returns>
    public float GetDeviceScreenSize()
    {
        // Example: 2048x1536 at 264 dpi gives a diagonal of 2560 pixels, about 9.7 inches, while
        // 1920x1080 at 401 dpi gives about 2203 pixels, or 5.5 inches.
        float widthSq = Screen.width * Screen.width;
        float heightSq = Screen.height * Screen.height;
        var diagonalPixels = Mathf.Sqrt(widthSq + heightSq);

        // A dpi of zero would make the division below meaningless; returning 1 keeps IsTablet
        // false on such devices.
        if ( Screen.dpi == 0 )
        {
            return 1;
        }

        return diagonalPixels / Screen.dpi;
    }

    /// <summary>
    /// Determines if the hardware is of a tablet type device.
    /// </summary>
    /// <returns></returns>
    public bool IsTablet()
    {
        return GetDeviceScreenSize() > TABLET_MIN_SIZE;
    }

    public float iOSVersion()
    {
        float iOSVersion = -1;

        // Example: "iPhone OS 8.1.2" becomes "8.1.2", and the part before the first dot parses to
        // 8.
        string versionString = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
        // When that part is not a number, as with a string such as "Android OS 5.0", TryParse sets
        // the result to 0, so 0 is returned rather than the initial -1.
        float.TryParse(versionString.Split('.')[0], out iOSVersion);

        return iOSVersion;
    }

    /// <summary>
    /// Determines whether this device has an internal devicename prefix.
    /// </summary>
    /// <returns><c>true</c> if this device has an internal devicename prefix; otherwise, <c>false</c>.</returns>
    /// <param name="prefix">Prefix.</param>
    private static bool HasDeviceNamePrefix(string prefix)
    {
        // FileHelper did not work on all devices (Crashes on iPhone 4S).  This works on all devices but less elegant.
        if (!String.IsNullOrEmpty(Utils.RetrieveLocalFile(".LandanoGameFiles", INTERNAL_DEVICE_FILENAME)))
        {
            // Any non-empty content returned by Utils.RetrieveLocalFile for
            // INTERNAL_DEVICE_FILENAME marks the device as internal; a null or empty result gives
            // false.
            return true;
        }

        return false;
    }

    #region Private methods
    
    private void DetectHardwareInfo() 
    {
        // The order matters: the memory lookup at the end needs the device type set here.
        SetDeviceType();
        
        CalculateResolutionAndRatio();
        
        SetHardwareLocale();
        
        // On Android this is the system memory stored in the table; for the Other type it is 1024.
        m_HardwareMemory = m_DeviceMemoryMap[m_DeviceType];
    }
    
    private void SetHardwareLocale()
    {
        // Defaults come first; on Android the locale is replaced by the Java call's result below,
        // and the language, language-country ("fr_CA" gives "fr-CA"), is taken from it.
        m_HardwareLocale = DEFAULT_LOCALE;
        m_HardwareLanguage = DEFAULT_LANGUAGE;

		// Calls a static Java method through Unity's Android bridge, and its string result becomes
		// the stored locale.
		if (Application.platform == RuntimePlatform.Android)
		{
			using (AndroidJavaClass jclass = new AndroidJavaClass("com.HardwareManager.LandanoHardwareManager"))
			{
				m_HardwareLocale = jclass.CallStatic<string>("GetHardwareLocale");
				m_HardwareLanguage = m_HardwareLocale.Replace('_', '-');
			}
		}
    }
    
    /// <summary>
    /// This method is called at construction of the HardwareManager singleton.  This method will use the device's
    /// screen width and height to calculate it's resolution type.
    /// </summary>
    private void CalculateResolutionAndRatio() 
    {
        //Detect screen attributes from the device
        float dimension = Screen.width > Screen.height ? Screen.width : Screen.height;
        
        //dimension equals the largest screen dimension, used to determine resolution.
        if(dimension <= RESOLUTION_BASE_1X)
        {
            // Example: 480x320 has a longer side of 480 and stays 1x, 1136x640 gives 2x, and
            // 2048x1536 exceeds 1536 and gives 4x.
            m_ScreenResolutionType = eScreenResolutionType.REZ_1X;
        }
        else if(dimension <= RESOLUTION_BASE_2X)
        {
            m_ScreenResolutionType = eScreenResolutionType.REZ_2X;
        }
        else
        {
            m_ScreenResolutionType = eScreenResolutionType.REZ_4X;
        }

        //Derive ratio:
        float mathRatio = (float)Screen.width / (float)Screen.height;
        // Inverting in portrait makes the ratio orientation-independent: 1136x640 gives 1.775, and
        // 640x1136 gives 0.563, inverted to 1.775. A square screen takes the inverted branch, and
        // 1/1 is still 1.
        m_ScreenRatio = Screen.width > Screen.height ? mathRatio : 1 / mathRatio;
    }
    
    /// <summary>
    /// This method is called at construction of the HardwareManager singleton.  This method will use device's specific
    /// attributes to determine what device type the device is.
    /// </summary>
    private void SetDeviceType() 
    {
        // Starts as Other, which is also a key in the memory table; only the Android player is
        // changed to DeviceType.Android below.
        DeviceType type = DeviceType.Other;
        
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
            type = DeviceType.Android;
        }
        
        m_DeviceType = type;
    }
    #endregion
}
