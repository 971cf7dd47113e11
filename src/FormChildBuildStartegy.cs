/*
 * Base child-build strategy with an empty CreateAndAdjustChild for subclasses to override;
 * FormChildBuilder creates instances through the parameterless constructor.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

using UnityEngine;
using System;
using CYDAVIK.Core.V1.Forms;

public class FormChildBuildStartegy
{
	public FormChildBuildStartegy()
    {
	}

    public virtual void CreateAndAdjustChild(SerializableObject parentModel, BindedObject parentView, GameObject childPrefab, Type childComponet = null, System.Action<Component> callback = null)
    {
	}
}
