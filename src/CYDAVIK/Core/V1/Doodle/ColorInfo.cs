/*
 * Holds one palette colour with an id, and optionally a name and an audio path.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class ColorInfo : SerializableObject
    {
        public ColorInfo()
        {
        }

        public ColorInfo(int id, Color color)
        {
            this.id = id;
            this.color = color;
        }

        public ColorInfo(int id, Color color, string name)
        {
            this.id = id;
            this.color = color;
            this.name = name;
        }


        public ColorInfo(int id, Color color, string name, string audioPath)
        {
            this.id = id;
            this.color = color;
            this.name = name;
            this.audioPath = audioPath;
        }

        /// <summary>
        /// Only these two properties are declared here; the id and name, which the constructors
        /// also set, are inherited from SerializableObject.
        /// </summary>
        public Color color { get; set; }
        public string audioPath { get; set; }
    }
}
