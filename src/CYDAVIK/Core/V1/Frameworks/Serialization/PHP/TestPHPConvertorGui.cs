/*
 * Unity IMGUI check for ObjectToPHP: the button builds a container with ios and android entries
 * sharing quality sdpi and variant NoVariant, serializes it, and shows the PHP text in a
 * full-screen text area.
 */
using CYDAVIK.Core.Bundles.V1B;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.Serialization.PHP
{
    public class TestPHPConvertorGui : MonoBehaviour
    {
        private BundledSystemContainerPHP data;
        private string dataStr = "no data";
        void OnGUI()
        {
            if (GUI.Button(new Rect(0, 0, 100, 25), "test"))
            {
                data = new BundledSystemContainerPHP();
                ManifestInfo manifestInfo = new ManifestInfo();
                ManifestInfo manifestInfo1 = new ManifestInfo();
                data.AddToBuildData("my bundleName", "my jsonFileName", "ios", "sdpi", "NoVariant", manifestInfo);
                data.AddToBuildData("my bundleName", "my jsonFileName", "android", "sdpi", "NoVariant", manifestInfo1);
                // Packages added after AddToBuildData still appear in the output because
                // VariantInfo holds the ManifestInfo reference, not a copy.
                manifestInfo.packages.Add(new BundlePackageMetadata());
                manifestInfo1.packages.Add(new BundlePackageMetadata());

                dataStr = ObjectToPHP.CreatePHPCode(data);
            }

            GUI.TextArea(new Rect(0, 25, Screen.width, Screen.height - 25), dataStr);

        }
    }
}
