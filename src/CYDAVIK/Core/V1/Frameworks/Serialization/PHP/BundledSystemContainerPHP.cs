/*
 * Builds a nested tree of bundle builds, grouped by platform, then quality, then variant, with a
 * manifest at each variant, alongside flat summary fields that ObjectToPHP can write out. Each
 * AddToBuildData call creates the platform and quality nodes if they are missing and stores the
 * variant's manifest. It then overwrites the default and file-name fields with that call's values.
 * The platform, quality and variant are appended to their lists only when not yet present. Calls
 * accumulate, so the last call decides the defaults.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.Core.Bundles.V1B;

namespace CYDAVIK.Core.V1.Frameworks.Serialization.PHP
{
    public class BundledSystemContainerPHP
    {
        /// <summary>
        /// Overwritten by every AddToBuildData call; the initial value lasts only until the first
        /// call.
        /// </summary>
        public string default_variant = "NoVariant";
        public List<string> supported_variants = new List<string>();
        public string default_quality = "sdpi";
        public List<string> supported_qualities = new List<string>();
        /// <summary>
        /// Holds platform names, each listed once in first-seen order; adding ios then android
        /// gives [ios, android].
        /// </summary>
        public List<string> supported_devices = new List<string>();

        public string bundle_filename = "Classroom.unity3d";
        public string bundle_json_filename = "Classroom.unity3d_output.json";

        public BundleInfo bundle_info = new BundleInfo();


        public void AddToBuildData(string bundleName, string jsonFileName,string platform, string quality, string variant, ManifestInfo manifestInfo)
        {
            PlatformInfo platformInfo;
            QualityInfo qualityInfo;
            VariantInfo variantInfo = new VariantInfo();

            // Create-on-miss: the first call for a platform registers an empty PlatformInfo, and
            // later calls reuse it.
            if (!bundle_info.platforms.TryGetValue(platform, out platformInfo))
            {
                platformInfo = new PlatformInfo();
                bundle_info.Add(platform, platformInfo);
            }
            if (!platformInfo.qualities.TryGetValue(quality, out qualityInfo))
            {
                qualityInfo = new QualityInfo();
                platformInfo.Add(quality, qualityInfo);
            }

            variantInfo.manifest = manifestInfo;
            // QualityInfo.Add uses Dictionary.Add, so repeating the same platform, quality and
            // variant throws ArgumentException before any summary field below is updated.
            qualityInfo.Add(variant, variantInfo);

            default_variant = variant;
            if (!supported_variants.Contains(variant))
            {
                supported_variants.Add(variant);
            }
            default_quality = quality;

          
            bundle_filename = bundleName;
            bundle_json_filename = jsonFileName;

            if (!IsPlatformAlreadyInList(platform))
            {
                supported_devices.Add(platform);
            }
            if (!IsQualityAlreadyInList(quality))
            {
                supported_qualities.Add(quality);
            }
        }

        /// <summary>
        /// Linear scan using ordinal string ==, so "iOS" and "ios" count as different platforms.
        /// </summary>
        bool IsPlatformAlreadyInList(string platform)
        {
            foreach (var sPlatform in supported_devices)
            {
                if (sPlatform == platform)
                {
                    return true;
                }
            }
            return false;
        }
        bool IsQualityAlreadyInList(string quality)
        {
            foreach (var squality in supported_qualities)
            {
                if (squality == quality)
                {
                    return true;
                }
            }
            return false;
        }

    }

    public class ManifestInfo
    {
        public List<BundlePackageMetadata> packages = new List<BundlePackageMetadata>();
        public BundledSystemMetadata metadata = new BundledSystemMetadata();
    }

    public class PlatformInfo
    {
        public Dictionary<string, QualityInfo> qualities = new Dictionary<string, QualityInfo>();

        public void Add(string quality, QualityInfo qualityInfo)
        {
            qualities.Add(quality, qualityInfo);
        }
    }

    public class QualityInfo
    {
        public Dictionary<string, VariantInfo> variants = new Dictionary<string, VariantInfo>();

        public void Add(string variant, VariantInfo variantInfo)
        {
            variants.Add(variant, variantInfo);
        }
    }

    public class VariantInfo
    {
        public ManifestInfo manifest = new ManifestInfo();
    }
}
