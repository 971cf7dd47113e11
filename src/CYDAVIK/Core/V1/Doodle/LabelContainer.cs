/*
 * Container of Label objects. Clone copies each label through the label's own Clone and keeps its
 * original id, so the copy can be looked up by the same ids.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class LabelContainer : SerializableContainer< Label >
	{
		public LabelContainer()
			: base()
		{

		}
		
		override public SerializableObject Clone()
		{
			LabelContainer newContainer = new LabelContainer();
			foreach (var child in children.Values)
			{
				Label chld = child as Label;
				SerializableObject cloneObj = chld.Clone();
				cloneObj.id = chld.id;
				newContainer.Add(cloneObj);
			}
			return newContainer;
		}
	}
}
