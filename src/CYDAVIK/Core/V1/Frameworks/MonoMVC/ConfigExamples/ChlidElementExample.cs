/*
 * Sample serializable element holding a 2D position, a number and a color; the parameterless
 * constructor leaves all three at their defaults.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.Serialization;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples
{
	public class ChlidElementExample : SerializableObject {

		public ChlidElementExample () {
		}

		public ChlidElementExample ( Vector2 position, int number, Color color) {
			this.position = position;
			this.number = number;
			this.color = color;
		}

		public Vector2 position {get; set;}
		public int number {get; set;}
		public Color color {get; set;}
	}

}
