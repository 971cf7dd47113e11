// The utilities: binary round trips, the string and dictionary extensions as their callers use them, the
// LitJson getters with their defaults, and the scene singletons; the test scenes of the display size, the
// streaming assets reads and the PHP export.
using System.Collections.Generic;
using CYDAVIK.Core.Utils.V2;
using CYDAVIK.Core.V1.Utils;
using LitJson;
using UnityEngine;
using UnityStandIn;
using Xunit;
using V1 = CYDAVIK.Core.Utils.V1;

namespace Tests
{
    /// <summary>
    /// Checks the utility helpers by direct calls, and the utility scenes through the screen text
    /// and log lines they produce.
    /// </summary>
    public class UtilityTests
    {
        /// <summary>
        /// A singleton subclass with no members, used to check how Instance is found and rebuilt.
        /// </summary>
        class Keeper : BaseSingleton<Keeper> { }

        [Fact]
        public void UtilitiesRoundTripParseAndFindTheirObjects()
        {
            Engine.Empty();
            var saved = new Dictionary<string, int> { { "tickets", 3 } };
            // Both BinaryConvert versions give back an equal dictionary after a round trip.
            Assert.Equal(saved, BinaryConvert.Deserialize<Dictionary<string, int>>(BinaryConvert.Serialize(saved)));
            Assert.Equal(saved, V1.BinaryConvert.Deserialize<Dictionary<string, int>>(V1.BinaryConvert.Serialize(saved)));

            string disposition = "attachment; filename=\"pack.zip\"";
            // After followed by Before takes the quoted file name out of a Content-Disposition
            // header.
            Assert.Equal("pack.zip", V1.StringExtensions.Before(V1.StringExtensions.After(disposition, "filename=\""), "\""));
            // Between yields an empty string when the closing mark comes before the opening one,
            // and After yields an empty string when the mark ends the string.
            Assert.Equal(("b", "", "", "ab"), ("a[b]c".Between("[", "]"), "a]b[c".Between("[", "]"), "abc".After("c"), "abc".Truncate(2)));
            // Combine keeps the existing "k" value of 1, while AddOverride replaces "j" with 4.
            var merged = new Dictionary<string, string> { { "k", "1" } }.Combine(new Dictionary<string, string> { { "k", "2" }, { "j", "3" } }).AddOverride("j", "4");
            Assert.Equal(("1", "4"), (merged["k"], merged["j"]));
            // (5 − 0) / (20 − 0) gives 0.25.
            Assert.Equal(0.25f, 5f.Normalize(0, 20));

            JsonData json = JsonMapper.ToObject("{\"f\":1.5,\"i\":3,\"l\":5000000000,\"s\":\"x\"}");
            // FloatGet reads a double, an int and a long too large for an int, and falls back to
            // the default when the key is missing.
            Assert.Equal((1.5f, 3f, 5e9f, 0.5f), (JsonDataUtil.FloatGet(json, "f", 0), JsonDataUtil.FloatGet(json, "i", 0), JsonDataUtil.FloatGet(json, "l", 0), JsonDataUtil.FloatGet(json, "none", 0.5f)));
            // IntGet returns the default 7 for the string value, and StringGet returns the default
            // for a missing key.
            Assert.Equal((3, 7, "x", "d"), (JsonDataUtil.IntGet(json, "i", 0), JsonDataUtil.IntGet(json, "s", 7), JsonDataUtil.StringGet(json, "s", ""), JsonDataUtil.StringGet(json, "none", "d")));

            Keeper placed = new GameObject("Placed").AddComponent<Keeper>();
            Assert.Same(placed, Keeper.Instance);
            Object.DestroyImmediate(placed.gameObject);
            // Once the placed instance is destroyed, Instance yields an object named after the
            // type.
            Assert.Equal("Keeper", Keeper.Instance.name);
        }
    
        [Fact]
        public void TestScenesShowTheDeviceTheFilesTheyReadAndThePhpExport()
        {
            // 2436 by 1125 pixels at 458 dpi is classed as a phone, while the default display is
            // classed as a tablet.
            Engine.Start("TestDisplaySize", 2436, 1125, 458f);
            Assert.Contains("TestDisplaySize/DeviceTypeLabel text=\"Phone\"", HostInput.Screen());
            Engine.Start("TestDisplaySize");
            Assert.Contains("TestDisplaySize/DeviceTypeLabel text=\"Tablet (or Larger)\"", HostInput.Screen());

            Engine.Start("AndroidPathTest");
            foreach (string tap in new[] { "load xml", "FileSystem png" }) { HostInput.Tap(tap); Host.RunFrames(3); }
            string screen = HostInput.Screen();
            Assert.Contains("\\\"class\\\": \\\"DrawingDocument\\\"", screen);
            Assert.Contains("Button \"painthole_1\"", screen);
            HostInput.Tap("FileSystem GetFileContent Up");
            Host.RunFrames(3);
            // The missing model file is logged as an error that ends with its relative path.
            Assert.Contains(Host.Lines, l => l.StartsWith("Error: File not found") && l.EndsWith("Drawingmodel/initialdocs/Model/main.json"));

            Engine.Start("TestPHPConvertorGui");
            HostInput.Tap("test");
            Host.RunFrames(3);
            Assert.Contains("'supported_devices'  =>  array('ios','android'),\\n\t'bundle_filename'  =>  'my bundleName'", HostInput.Screen());
            var buildData = new CYDAVIK.Core.V1.Frameworks.Serialization.PHP.BundledSystemContainerPHP();
            buildData.AddToBuildData("my bundleName", "my jsonFileName", "ios", "sdpi", "NoVariant", null);
            buildData.AddToBuildData("my bundleName", "my jsonFileName", "ios", "hdpi", "NoVariant", null);
            // Adding the same bundle twice keeps both qualities under "ios", in the order they
            // were added.
            Assert.Equal(new[] { "sdpi", "hdpi" }, buildData.bundle_info.platforms["ios"].qualities.Keys);
        }
    }
}
