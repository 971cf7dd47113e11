/*
 * Sample serializable element with position, number and color; SipmpleElementExampleConverter
 * turns it into semicolon-separated text and back.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.Serialization;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples
{
	public class SipmpleElementExample : SerializableObject
	{
		public SipmpleElementExample(){
		}

		public SipmpleElementExample ( Vector2 position, int number, Color color) {
			this.position = position;
			this.number = number;
			this.color = color;
		}

		public Vector2 position {get; set;}
		public int number {get; set;}
		public Color color {get; set;}
	}
}
