/*
 * Holds PlatformInfo entries keyed by platform name; Add throws ArgumentException for a platform
 * already present, as Dictionary.Add does.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;



namespace CYDAVIK.Core.V1.Frameworks.Serialization.PHP
{
	public class BundleInfo
	{
		public Dictionary<string, PlatformInfo> platforms = new Dictionary<string, PlatformInfo>();

		public BundleInfo()
		{
			
		}
		public void Add(string platform, PlatformInfo platformInfo)
		{
			platforms.Add(platform, platformInfo); 
		}
}
}
