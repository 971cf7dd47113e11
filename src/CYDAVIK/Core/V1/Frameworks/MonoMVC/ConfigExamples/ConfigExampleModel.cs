/*
 * Sample serializable model whose properties cover scalars, an enum, Unity vectors and colours,
 * lists nested up to three levels, and custom element and container classes, along with members
 * that are set up to stay out of the output. Test_Create returns one instance filled with fixed
 * values. ConfigViewPanel saves and loads that instance through Saver and Loader.
 */
using UnityEngine;
using System.Collections.Generic;

using CYDAVIK.Core.V1.Frameworks.Serialization;


namespace CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples
{
    public class ConfigExampleModel : SerializableObject
    {
        public ConfigExampleModel()
        {

        }



        /// <summary>
        /// Test_Create sets every one of these scalar members, so none of them keeps its default
        /// value in the sample.
        /// </summary>
        public int width{get;set;}
        public Vector2 position{get;set;}
        public string text{get;set;}
        public EnumDataTypeExample enumDataTypeExample{get;set;}
        public bool checkCorrectPosition{get;set;}
        public bool checkCorrectColor{get;set;}

        // types example
        public List<string> listOfString{get;set;}
        public List<int> listOfInt{get;set;}
        /// <summary>
        /// The nesting is ragged: the sample holds inner lists of lengths 2 and 3, so sizes are not
        /// uniform within a level.
        /// </summary>
        public List<List<int>> listOfInt2d{get;set;}
        /// <summary>
        /// The sample has two outer entries, holding inner lists {1,2}/{3,4,5} and
        /// {10,20}/{30,40,50}.
        /// </summary>
        public List<List<List<int>>> listOfInt3d{get;set;}
        /// <summary>
        /// Test_Create never sets stings, points or rects, so they stay null in the sample.
        /// </summary>
        public List<string> stings{get;set;}
        public List<Point> points{get;set;}
        public List<Vector3> vectors{get;set;}
        public List<Color> colors{get;set;}
        public List<Rectangle> rects{get;set;}
        public SipmpleElementExample mySimpleClass{get;set;}
        public List<SipmpleElementExample> listOfMySimpleClass{get;set;}
        public ChlidElementExample chlidElementExample{get;set;}
        public ChlidContainerExample containerOfMyCustomClass{get;set;}

        /// <summary>
        /// Marked with NoSerialization; Test_Create still gives it 888, so that value can be
        /// searched for in the saved text.
        /// </summary>
        [NoSerialization]
        public int notSerializedItemBecauseOfAtribute{get;set;}
        /// <summary>
        /// Test_Create never assigns this list, so it is null in every sample instance.
        /// </summary>
        public List<int> arrayWichNotBeInSaveBecauseItIsNull{get;set;}
        /// <summary>
        /// The getter and setter are private; only code inside the class, such as Test_Create's
        /// 999, can set it.
        /// </summary>
        private int notSerializedItemBecauseNotPublic{get;set;}


        /// <summary>
        /// Builds the fixed sample: each assigned list and nested object gets literal values, the
        /// container gets two ChlidElementExample entries, and the excluded members receive 888 and
        /// 999.
        /// </summary>
        public static ConfigExampleModel Test_Create()
        {
            ConfigExampleModel configExampleModel = new ConfigExampleModel();
            configExampleModel.checkCorrectPosition     = true;
            configExampleModel.checkCorrectColor        = false;
            configExampleModel.enumDataTypeExample      = EnumDataTypeExample.second;
            configExampleModel.text                     = "TEST text";
            configExampleModel.width                    = 32;
            // Several entries carry leading or trailing spaces and the last is one long repeated
            // phrase, so whitespace is part of the expected values.
            configExampleModel.listOfString             =  new List<string>(){ "the first string "," the second string", "the third string " , " local string  local string  local string  local string  local string  local string  local string  local string  local string  local string  local string  local string  local string  local string  " };
            configExampleModel.position                 = new Vector2( 1.0f, 2.5f );
            configExampleModel.listOfInt                = new List<int>(){ 1, 2, 3, 4, 5 };
            configExampleModel.listOfInt2d              = new List< List< int > >(){ new List< int >(){ 1, 2 }, new List<int>(){ 3, 4, 5 } };
            configExampleModel.listOfInt3d              = new List< List< List< int > > >(){ new List< List<int> >(){ new List< int >(){ 1, 2 }, new List<int>(){ 3, 4, 5 } }, new List< List<int> >(){ new List< int >(){ 10, 20 }, new List<int>(){ 30, 40, 50 } }};
            configExampleModel.vectors                  = new List<Vector3>(){ new Vector3(1,2,3), new Vector3(3,4,5), new Vector3(6,7,8) };
            configExampleModel.colors                   = new List<Color>(){ Color.yellow, Color.green, Color.white, Color.blue };
            configExampleModel.mySimpleClass            = new SipmpleElementExample( new Vector2(1,2), 3, Color.magenta );
            configExampleModel.listOfMySimpleClass      = new List<SipmpleElementExample>(){ new SipmpleElementExample( new Vector2(1,2), 3, Color.red ), new SipmpleElementExample( new Vector2(10,20), 30, Color.blue ) };
            configExampleModel.chlidElementExample      = new ChlidElementExample( new Vector2(8,9), 25, Color.yellow );
            // The container has to exist before Add is called; it is created empty and then given
            // two elements, the first equal in values to chlidElementExample.
            configExampleModel.containerOfMyCustomClass = new ChlidContainerExample();
            configExampleModel.containerOfMyCustomClass.Add( new ChlidElementExample( new Vector2(8,9), 25, Color.yellow ) );
            configExampleModel.containerOfMyCustomClass.Add( new ChlidElementExample( new Vector2(80,90), 250, Color.gray ) );
            configExampleModel.notSerializedItemBecauseOfAtribute = 888;
            configExampleModel.notSerializedItemBecauseNotPublic  = 999;

            return configExampleModel;
        }
    }

}
