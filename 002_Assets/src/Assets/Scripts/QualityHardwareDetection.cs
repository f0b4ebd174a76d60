/*
 * Describes hardware rules set in the inspector and picks a quality preset on the first run. A
 * DetectionData pairs a preset with hardware filters that are ORed together, and each hardware
 * filter holds Filters that must all pass. A Filter compares one device property with an integer
 * and, for the graphics device name, also with required substrings. Start calls
 * CalculateQualityLevel only while the FirstPlay_HardwareDetection PlayerPrefs key is 0, then
 * stores 1, and CalculateQualityLevel returns Low. HardwareInspection checks one DetectionData
 * against the device, using CheckIntFilter and GetGraphicsDevice.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.iOS;

public class QualityHardwareDetection : MonoBehaviour
{
    [Serializable]
    public struct HardwareFilter
    {
        [Header("[AND]")] public List<Filter> normalFilters;

        /// <summary>
        /// Shows only the first filter, or the struct's default text when the list is empty.
        /// </summary>
        public override string ToString()
        {
            if (normalFilters.Count > 0)
            {
                return normalFilters[0].ToString();
            }

            return base.ToString();
        }
    }

    [Serializable]
    public struct Filter
    {
        public DeviceInfo info;
        public IntFilterOperation intFilterOperation;

        /// <summary>
        /// A negative value turns the integer comparison off, as CheckIntFilter shows.
        /// </summary>
        public int intFilter;
        /// <summary>
        /// Used only for graphicsDeviceName, where each entry must appear in the lowercased device
        /// name.
        /// </summary>
        public List<string> stringFilters;

        public override string ToString()
        {
            if (stringFilters.Count > 0)
            {
                return "info:" + info + ";" + "intFilter:" + intFilter + ";" + "stringFilters[0]:" + stringFilters[0];
            }
            else
            {
                return "info:" + info + ";" + "intFilter:" + intFilter;
            }
        }
    }

    [Serializable]
    public struct DetectionData
    {
        [Tooltip("Default high")] public QualityPreset quality;

        [Header("[OR]")] public List<HardwareFilter> hardwareFilters;
    }

    public enum DeviceInfo
    {
        graphicsDeviceName,
        systemMemorySize,
        processorCount,
        processorFrequency,
        screenResolution
    }

    [Serializable]
    public struct HardwareDetectionData
    {
        [Header("Android")] public List<DetectionData> androidDetectionData;
        [Header("iOS")] public List<iOSDetectionData> iOSDetectionData;
    }

    public enum IntFilterOperation
    {
        equal,
        lessThanTheOrEqual,
        biggerThanTheOrEqual
    }

    [Serializable]
    public struct iOSDetectionData
    {
        public QualityPreset quality;
        public IntFilterOperation generationOperation;
        public DeviceGeneration generation;
    }

    public HardwareDetectionData hardwareDetectionData;


    /// <summary>
    /// Set in Awake, so Instance is null until this component has woken.
    /// </summary>
    private static QualityHardwareDetection instance;

    public static QualityHardwareDetection Instance
    {
        get { return instance; }
    }

    //获取默认的游戏品质等级
    public QualityPreset CalculateQualityLevel()
    {
        QualityPreset quality = QualityPreset.Low;
        Debuger.Log(LOGID.Old, "设置默认的游戏品质");

        return quality;
    }

    /// <summary>
    /// Returns detectionData.quality when some hardware filter passes entirely and that preset
    /// compares lower than actualQuality; otherwise it returns actualQuality unchanged.
    /// </summary>
    private QualityPreset HardwareInspection(QualityPreset actualQuality, DetectionData detectionData)
    {
        var quality = actualQuality;
        int num = -1;

        foreach (var hardwareFilter in detectionData.hardwareFilters)
        {
            bool requirementReached = true;
            // A hardware filter with no filters never matches.
            if (hardwareFilter.normalFilters.Count == 0)
            {
                requirementReached = false;
            }

            for (int i = 0; i < hardwareFilter.normalFilters.Count; i++)
            {
                List<string> strs = hardwareFilter.normalFilters[i].stringFilters;
                IntFilterOperation optType = hardwareFilter.normalFilters[i].intFilterOperation;
                num = hardwareFilter.normalFilters[i].intFilter;

                if (hardwareFilter.normalFilters[i].info == DeviceInfo.graphicsDeviceName)
                {
                    GetGraphicsDevice(out var deviceName, out var number);
                    // Every string must be found in the lowercased name, and each entry is
                    // lowercased too, so case does not matter.
                    foreach (var str in strs)
                    {
                        if (!deviceName.Contains(str.ToLower()))
                        {
                            requirementReached = false;
                            break;
                        }
                    }

                    // The number is checked only when the device name contains digits. Example:
                    // the name "gpu 530" with intFilter 500 and lessThanTheOrEqual fails, because
                    // 530 > 500.
                    if (requirementReached && number > -1)
                    {
                        requirementReached = CheckIntFilter(optType, num, number);
                    }
                }
                else if (hardwareFilter.normalFilters[i].info == DeviceInfo.processorCount)
                {
                    requirementReached = CheckIntFilter(optType, num, SystemInfo.processorCount);
                }
                else if (hardwareFilter.normalFilters[i].info == DeviceInfo.processorFrequency)
                {
                    requirementReached = CheckIntFilter(optType, num, SystemInfo.processorFrequency);
                }
                else if (hardwareFilter.normalFilters[i].info == DeviceInfo.systemMemorySize)
                {
                    requirementReached = CheckIntFilter(optType, num, SystemInfo.systemMemorySize);
                }

                // Screen size is read for every filter, but only screenResolution uses it,
                // comparing width times height; 1920x1080 gives 2073600.
                QualityManager.GetScreenDim(out int r1, out int r2);
                if (hardwareFilter.normalFilters[i].info == DeviceInfo.screenResolution)
                {
                    requirementReached = CheckIntFilter(optType, num, r1 * r2);
                }

                // The first failing filter ends this hardware filter, and the next one in the OR
                // list is tried.
                if (!requirementReached)
                {
                    break;
                }
            }

            if (requirementReached)
            {
                // num holds the intFilter of the last filter checked.
                Logger.LogWarning("HardwareDetection " + "[" + "hardwareFilter" + ":" + hardwareFilter + ";"
                                  + "intFilter" + ":" + num + "]");
            }

            if (requirementReached && detectionData.quality < quality)
            {
                quality = detectionData.quality;
                break;
            }
        }

        return quality;
    }

    private bool CheckIntFilter(IntFilterOperation filterOperation, int intFilter, int intData)
    {
        // Example: biggerThanTheOrEqual with intFilter 4 passes on 8 processors, since 8 is not
        // below 4, and an intFilter of -1 passes any value.
        if (intFilter > -1)
        {
            if (filterOperation == IntFilterOperation.equal && intData != intFilter
                || filterOperation == IntFilterOperation.lessThanTheOrEqual && intData > intFilter
                || filterOperation == IntFilterOperation.biggerThanTheOrEqual && intData < intFilter)
            {
                return false;
            }
        }

        return true;
    }

    void GetGraphicsDevice(out string deviceName, out int number)
    {
        deviceName = UnityEngine.SystemInfo.graphicsDeviceName.ToLower();
        // Only the first run of digits counts, so "gpu 530 v2" gives 530. When there are no
        // digits, or the number is too large for an int, int.Parse throws; the exception is logged
        // and number stays -1.
        string numStr = Regex.Match(deviceName, @"\d+").Value;
        number = -1;
        try
        {
            number = int.Parse(numStr);
        }
        catch (Exception e)
        {
            Logger.LogException(e);
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // The default of 0 means the key was never written, so only the first run sets the
        // quality.
        if (PlayerPrefs.GetInt("FirstPlay_HardwareDetection", 0) == 0)
        {
            QualityManager.Instance.SetQuality(CalculateQualityLevel());
            PlayerPrefs.SetInt("FirstPlay_HardwareDetection", 1);
        }
    }

    /// <summary>
    /// Writes the device properties the filters can use, plus a few others, as warnings.
    /// </summary>
    void LogAllDeviceData()//记录所有关于设备自己的信息
    {
        Logger.LogWarning("SystemInfo.systemMemorySize:" + SystemInfo.systemMemorySize);
        Logger.LogWarning("SystemInfo.processorCount:" + SystemInfo.processorCount);
        Logger.LogWarning("SystemInfo.graphicsDeviceName:" + SystemInfo.graphicsDeviceName);
        Logger.LogWarning("SystemInfo.graphicsDeviceType:" + SystemInfo.graphicsDeviceType);
        Logger.LogWarning("SystemInfo.graphicsDeviceVersion:" + SystemInfo.graphicsDeviceVersion);
        Logger.LogWarning("SystemInfo.processorFrequency:" + SystemInfo.processorFrequency);
        Logger.LogWarning("SystemInfo.processorType:" + SystemInfo.processorType);
        Logger.LogWarning("SystemInfo.deviceModel:" + SystemInfo.deviceModel);
        Logger.LogWarning("SystemInfo.deviceName:" + SystemInfo.deviceName);
        Logger.LogWarning("SystemInfo.deviceType:" + SystemInfo.deviceType);
    }
}
