/*
 * Holds the metadata for one asset bundle: its path, labels, checksum, download settings and the
 * client build version it is tagged with. Both constructors and SetBundleDescription stamp the
 * fixed build version, and the path-based setters derive isPermanent from whether the labels
 * contain the exact, case-sensitive string "Permanent".
 */
namespace CYDAVIK.Bundles.V2
{
    public class BundleDescription
    {
        private const string CLIENT_BUILD_VERSION_FOR_BUNDLE = "5.0_dev";

        public string keyTemp { get; set; }

        public string pathToBundle { get; set; }

        public string[] labels { get; set; }

        public uint crc { get; set; }

        public bool isPermanent { get; set; }

        public string clientBuildVersionForBundle { get; set; }

        public string variance { get; set; }

        public string name { get; set; }

        public string key { get; set; }

        public string url { get; set; }

        public bool isRequired { get; set; }

        public int storagePriority { get; set; }

        public int version { get; set; }

        public PackageType packageType { get; set; }

        public BundleDescription()
        {
            this.clientBuildVersionForBundle = this.GetClientBranchVersionForBundle();
        }

        /// <summary>
        /// A bundle labelled {"Core", "Permanent"} ends up with isPermanent true; a null or
        /// label-free array leaves it at its default false, since the loop only ever sets the flag
        /// and never clears it.
        /// </summary>
        public BundleDescription(string pathToBundle, uint crc, string[] labels)
        {
            this.pathToBundle = pathToBundle;
            this.crc = crc;
            this.labels = labels;
            if (labels != null)
            {
                foreach (string label in labels)
                {
                    if (label == "Permanent")
                    {
                        this.isPermanent = true;
                    }
                }
            }

            this.clientBuildVersionForBundle = this.GetClientBranchVersionForBundle();
        }

        public string GetClientBranchVersionForBundle()
        {
            return BundleDescription.CLIENT_BUILD_VERSION_FOR_BUNDLE;
        }

        public void SetBundleDescription(string path, string[] labelsSet, uint crcValue)
        {
            this.pathToBundle = path;
            this.labels = labelsSet;
            // Unlike the constructor, this recomputes the flag both ways, so reusing an instance
            // with new labels can turn isPermanent back to false.
            this.isPermanent = labelsSet != null && System.Array.IndexOf(labelsSet, "Permanent") >= 0;
            this.crc = crcValue;
            this.clientBuildVersionForBundle = this.GetClientBranchVersionForBundle();
        }
    }
}
