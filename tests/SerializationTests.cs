// Serialization: the Loader and Saver round-trip project objects through their document folders (JSON, and
// XML through its strategies), textures beside the JSON as PNG; each converter's text form; the UI converters
// between a model and its view objects; the IMGUI property grid editing a model; PHP export.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CYDAVIK.Core.V1.Forms;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples;
using CYDAVIK.Core.V1.Frameworks.Serialization;
using CYDAVIK.Core.V1.Frameworks.Serialization.PHP;
using CYDAVIK.Core.V1.TableFromsExamples;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Most tests empty the engine first. The first use of Loader.instance registers the converters
    /// that the conversions below rely on.
    /// </summary>
    public class SerializationTests
    {
        [Fact]
        public void ObjectTreesAndTexturesRoundTripThroughTheirFolders()
        {
            Engine.Empty();
            ConfigExampleModel model = ConfigExampleModel.Test_Create();
            model.points = new List<Point> { new Point(1, 2), new Point(-3, 4) };
            model.rects = new List<Rectangle> { new Rectangle(0, 1, 20, 30) };
            string error = null;
            // SaveObjectInFolder returns the JSON it wrote. Converting the loaded object back must
            // give the same text, which compares every saved member at once.
            string json = Saver.instance.SaveObjectInFolder(DocumentFolderType.PERSISTENT_DATA, "configexamplemodel", "initialdocs", "model", model, ref error);
            var loaded = (ConfigExampleModel)Loader.instance.LoadObjectInFolder(DocumentFolderType.PERSISTENT_DATA, "configexamplemodel", "initialdocs", "model", ref error);
            Assert.Null(error);
            Assert.Equal(json, Saver.instance.ConvertObjectToString(loaded));
            Assert.Equal(model.colors, loaded.colors);
            Assert.Equal(model.points, loaded.points);
            // Members marked not to be serialized come back as their default, 0. The container's
            // two children survive the trip.
            Assert.Equal((EnumDataTypeExample.second, 2, 0), (loaded.enumDataTypeExample, loaded.containerOfMyCustomClass.count, loaded.notSerializedItemBecauseOfAtribute));
            // XML made by the saving strategy and read by the loading strategy must give the same
            // JSON as the direct save.
            SerializableObject fromXml = new XMLLoadingStrategy().LoadByFileContent(new XMLSavingStrategy().ConvertSerializebleObjectToString(model), null);
            Assert.Equal(json, Saver.instance.ConvertObjectToString(fromXml));

            Texture2D image = new Texture2D(2, 2) { name = "answer" };
            image.SetPixel(1, 0, Color.red);
            image.Apply();
            Saver.instance.SaveObjectInFolder(DocumentFolderType.PERSISTENT_DATA, "tablemodel", "initialdocs", "doc_1", new Cell(3, "text", image), ref error);
            // A texture member is written beside the JSON as a PNG named after the texture, inside
            // the document's folder.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "tablemodel/initialdocs/doc_1/answer.png")));
            var cell = (Cell)Loader.instance.LoadObjectInFolder(DocumentFolderType.PERSISTENT_DATA, "tablemodel", "initialdocs", "doc_1", ref error);
            // The red pixel at (1, 0) survives the PNG round trip.
            Assert.Equal((3, "text", Color.red), (cell.id, cell.text, cell.image.GetPixel(1, 0)));

            // a string list given as a JSON array keeps an element that holds a comma
            var navigation = new CYDAVIK.Core.V1.Navigation.NavigationDocument();
            JSONLoadingStrategy.instance.LoadAttributesToObjectFromNode(navigation, Newtonsoft.Json.Linq.JObject.Parse("{\"navigation_grade_level_info\":[\"PreK, K\",\"Grade 1\"]}"));
            Assert.Equal(new List<string> { "PreK, K", "Grade 1" }, navigation.navigationGradeLevelInfo);
        }

        [Fact]
        public void ConvertersWriteTheirTextFormsAndReadThemBack()
        {
            _ = Loader.instance; // made on first use, it registers the converters
            // Each case pairs a value with its invariant-culture text. Vector parts are joined by
            // commas, list items by semicolons and strings by "|". Byte arrays use Base64, and
            // empty lists give empty text. An empty inner list leaves an empty slot: "1;" and
            // ";2".
            var cases = new (object value, string text)[]
            {
                (new Color(1f, 0.5f, 0.25f, 1f), "1,0.5,0.25,1"),
                (new Vector2(1.5f, -2f), "1.5,-2"),
                (new Vector3(1f, 2f, 0.1f), "1,2,0.1"),
                (new Rect(1f, 2f, 30f, 40f), "1,2,30,40"),
                (new Point(3, -4), "3,-4"),
                (new Rectangle(1, 2, 3, 4), "1,2,3,4"),
                (new byte[] { 0, 1, 255 }, "AAH/"),
                (new List<Color> { Color.red, Color.clear }, "1,0,0,1;0,0,0,0"),
                (new List<Rect> { new Rect(0f, 0f, 1f, 2f), new Rect(1f, 1f, 1f, 1f) }, "0,0,1,2;1,1,1,1"),
                (new List<Rectangle> { new Rectangle(0, 0, 1, 2) }, "0,0,1,2"),
                (new List<Vector3> { Vector3.one, Vector3.zero }, "1,1,1;0,0,0"),
                (new List<Vector2> { new Vector2(1f, 2f) }, "1,2"),
                (new List<Vector2>(), ""),
                (new List<Point> { new Point(1, 2), new Point(3, 4) }, "1,2;3,4"),
                (new List<Point>(), ""),
                (new List<int> { 1, -2 }, "1,-2"),
                (new List<float> { 0.1f, 2f }, "0.1,2"),
                (new List<List<float>> { new List<float> { 0.5f }, new List<float>() }, "0.5;"),
                (new List<string> { "a b", "c,d;e" }, "a b|c,d;e"),
                (new List<List<int>> { new List<int> { 1, 2 }, new List<int> { 3 } }, "1,2;3"),
                (new List<List<int>> { new List<int> { 1 }, new List<int>() }, "1;"),
                (new List<List<List<int>>> { new List<List<int>> { new List<int>(), new List<int> { 2 } } }, ";2"),
                (new Dictionary<int, int> { { 1, 2 }, { 3, 4 } }, "1,2;3,4"),
                (new Dictionary<int, int>(), ""),
                (new SipmpleElementExample(new Vector2(1f, 2f), 3, Color.red), "1,2;3;1,0,0,1"),
            };
            foreach (var c in cases)
            {
                CustomTypeConverter converter = CustomTypeDescriptor.GetCustomConverter(c.value.GetType());
                Assert.Equal(c.text, converter.ConvertTo(null, CultureInfo.InvariantCulture, c.value, typeof(string)));
                object back = converter.ConvertFrom(null, CultureInfo.InvariantCulture, c.text);
                // Serializable objects are checked by converting them back to text rather than by
                // Equals.
                if (back is SerializableObject) Assert.Equal(c.text, converter.ConvertTo(null, CultureInfo.InvariantCulture, back, typeof(string)));
                else Assert.Equal(c.value, back);
            }
            // Fonts are written as their name. An empty string reads as an empty string list.
            Assert.Equal("Arial", CustomTypeDescriptor.GetCustomConverter(typeof(Font)).ConvertTo(null, CultureInfo.InvariantCulture, new Font("Arial"), typeof(string)));
            Assert.Empty((List<string>)CustomTypeDescriptor.GetCustomConverter(typeof(List<string>)).ConvertFrom(null, CultureInfo.InvariantCulture, ""));
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a decimal comma
                // With a decimal-comma culture set, passing InvariantCulture still gives dots, as
                // "1.5" shows. Reading "1.5,-2" back gives the original vector.
                Assert.Equal("1.5,2;3;1,0,0,1", CustomTypeDescriptor.GetCustomConverter(typeof(SipmpleElementExample))
                    .ConvertTo(null, CultureInfo.InvariantCulture, new SipmpleElementExample(new Vector2(1.5f, 2f), 3, Color.red), typeof(string)));
                var vectors = new List<Vector2> { new Vector2(1.5f, -2f) };
                CustomTypeConverter converter = CustomTypeDescriptor.GetCustomConverter(vectors.GetType());
                Assert.Equal("1.5,-2", converter.ConvertTo(null, CultureInfo.InvariantCulture, vectors, typeof(string)));
                Assert.Equal(vectors, converter.ConvertFrom(null, CultureInfo.InvariantCulture, "1.5,-2"));
            }
            finally
            {
                // Restores the culture so later tests run under the one they started with.
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// A list of textures lets the test check that the image converter can fill a list as well
        /// as a single texture.
        /// </summary>
        class Gallery : SerializableObject
        {
            public List<Texture2D> pictures { get; set; }
        }

        static T Child<T>(Transform parent, string name) where T : Component
        {
            // The child is named after its bound property.
            return Build(name, parent).AddComponent<T>();
        }

        static GameObject Build(string name, Transform parent)
        {
            var go = new GameObject(name);
            // Passing false keeps the new object's local position, rotation and scale as they are
            // under the parent.
            go.transform.SetParent(parent, false);
            return go;
        }

        [Fact]
        public void UiConvertersFillViewObjectsFromTheModelAndBack()
        {
            Engine.Empty();
            _ = Loader.instance; // made on first use, it registers the converters
            Transform view = new GameObject("view").transform;
            Texture2D image = new Texture2D(2, 2) { name = "picture" };
            var cell = new Cell(1, "yes", image, true, 7);
            // Each binding names a Cell property, an optional converter key and the view
            // component. The "slider" key picks a slider converter for the same int property that
            // also goes to a Text.
            var bindings = new (string property, string converter, Component ui)[]
            {
                ("text", null, Child<Text>(view, "text")),
                ("boolUserInput", null, Child<Toggle>(view, "boolUserInput")),
                ("intUserInput", null, Child<Text>(view, "intUserInput")),
                ("intUserInput", "slider", Child<Slider>(view, "slider")),
                ("image", null, Child<Image>(view, "image")),
            };
            foreach (var b in bindings)
            {
                var property = typeof(Cell).GetProperty(b.property);
                // Model to view: each converter fills its view object from the cell and reports
                // success.
                Assert.True(CustomUITypeDescriptor.GetCustomConverter(property.PropertyType, b.converter).SetGameObjectByModelObject(b.ui.gameObject, cell, property, null));
            }
            Assert.Equal(("yes", true, "7", 7f), (((Text)bindings[0].ui).text, ((Toggle)bindings[1].ui).isOn, ((Text)bindings[2].ui).text, ((Slider)bindings[3].ui).value));
            // The slider converter also sets a maximum of 100.
            Assert.Equal(100f, ((Slider)bindings[3].ui).maxValue);
            Assert.Same(image, ((Image)bindings[4].ui).sprite.texture);

            ((Text)bindings[0].ui).text = "no";
            ((Toggle)bindings[1].ui).isOn = false;
            ((Slider)bindings[3].ui).value = 42f;
            // View to model into a fresh Cell. The Image hands back the same texture object, not a
            // copy.
            var back = new Cell();
            foreach (var b in bindings)
            {
                var property = typeof(Cell).GetProperty(b.property);
                Assert.True(CustomUITypeDescriptor.GetCustomConverter(property.PropertyType, b.converter).SetModelObjectByGameObject(b.ui.gameObject, back, property, null));
            }
            Assert.Equal(("no", false, 42), (back.text, back.boolUserInput, back.intUserInput));
            Assert.Same(image, back.image);

            var gallery = new Gallery();
            var pictures = typeof(Gallery).GetProperty("pictures");
            // An Image bound to a List<Texture2D> property yields a one-item list holding its
            // texture.
            Assert.True(CustomUITypeDescriptor.GetCustomConverter(pictures.PropertyType, null).SetModelObjectByGameObject(bindings[4].ui.gameObject, gallery, pictures, null));
            Assert.Equal(new List<Texture2D> { image }, gallery.pictures);
        }

        [Fact]
        public void PropertyGridEditsTheModelAndWalksIntoItsChildren()
        {
            Engine.Empty();
            ConfigExampleModel model = ConfigExampleModel.Test_Create();
            var grid = new GameObject("grid").AddComponent<PropertyGridNativeGui>();
            // The grid draws with IMGUI inside this rect. SetData chooses the object it edits.
            grid.rect = new Rect(0f, 0f, 400f, 600f);
            grid.SetData(model);
            Host.RunFrames(1);
            // Type replaces the field showing "32" with "64", and the model's width follows.
            Assert.True(HostInput.Type("32", "64"));
            Host.RunFrames(3);
            Assert.Equal(64, model.width);

            // "..." walks into the child container, where "Add child" takes its count from 2 to 3,
            // "x" removes one, and "<" goes back up to the model.
            Assert.True(HostInput.Tap("..."));
            Host.RunFrames(3);
            Assert.Same(model.containerOfMyCustomClass, grid.data);
            Assert.True(HostInput.Tap("Add child"));
            Host.RunFrames(3);
            Assert.Equal(3, model.containerOfMyCustomClass.count);
            Assert.True(HostInput.Tap("x"));
            Host.RunFrames(3);
            Assert.Equal(2, model.containerOfMyCustomClass.count);
            Assert.True(HostInput.Tap("<"));
            Host.RunFrames(3);
            Assert.Same(model, grid.data);
        }

        class PhpPackage
        {
            /// <summary>
            /// PhpProperty renames this member to 'file' in the output. Fields are written as well
            /// as properties.
            /// </summary>
            [PhpProperty("file")]
            public string fileName { get; set; }
            public bool required = true;
            public List<string> tags = new List<string> { "a", "it's" };
        }

        class PhpBundle
        {
            public int version = 2;
            public PhpPackage package = new PhpPackage { fileName = "c:\\x" };
            /// <summary>
            /// The dictionary's entries come out at the parent level under their own keys ('ios'),
            /// not under 'platforms'. That entry's null fileName is left out.
            /// </summary>
            public Dictionary<string, PhpPackage> platforms = new Dictionary<string, PhpPackage> { { "ios", new PhpPackage() } };
        }

        [Fact]
        public void PhpCodeNamesMembersByAttributeAndNestsObjectsAsArrays()
        {
            // Inside single-quoted PHP strings, backslashes and quotes get a backslash each: c:\x
            // becomes 'c:\\x' and it's becomes 'it\'s'.
            string php = ObjectToPHP.CreatePHPCode(new PhpBundle());
            Assert.Equal("<? \nreturn  array(\n"
                + "\t'version'  =>  2,\n"
                + "\t'package'  =>   array(\n\t\t'file'  =>  'c:\\\\x',\n\t\t'required'  =>  true,\n\t\t'tags'  =>  array('a','it\\'s')\n\t\t),\n"
                + "\t'ios' =>  array(\n\t\t'required'  =>  true,\n\t\t'tags'  =>  array('a','it\\'s')\n\t\t)\n"
                + "\t);", php);
        }
    }
}
