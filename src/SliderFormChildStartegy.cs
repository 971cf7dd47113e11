/*
 * Lays out one view per child of a parent model along a straight line inside the parent view's
 * scroll area. CreateAndAdjustChild finds the ScrollRect and two marker transforms, then for each
 * child it instantiates the prefab, optionally adds a component, parents the view under the scroll
 * and places it with EvaluateChildPosition, which interpolates linearly between the markers. When
 * the added component is a BindedObject, it is initialised from the child model before the
 * callback runs.
 */
using UnityEngine;
using System;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine.UI;

public class SliderFormChildStartegy : FormChildBuildStartegy {


	public SliderFormChildStartegy() : base() {

	}

	public override void CreateAndAdjustChild(
		SerializableObject parentModel, 
		BindedObject parentView, 
		GameObject childPrefab, 
		System.Type childComponet = null, 
		Action<Component> callback = null ) {
		// Without a ScrollRect under the parent view, no child is created at all; the method logs
		// and returns.
		ScrollRect scroll = parentView.gameObject.GetComponentInChildren<ScrollRect> ();
		if (scroll == null ) {
			Debug.LogError("You try detect child postion but  componrt not found type= 'ScrollRect'");
			return;
		}
		// Either marker may be absent; EvaluateChildPosition then places every child at the
		// scroll's origin.
		Transform firstAnswerTransform = parentView.transform.FindInTwoLevelChild("answer_first");
		Transform lastAnswerTransform = parentView.transform.FindInTwoLevelChild("answer_last");
		int index = 0;
		foreach (SerializableObject child in parentModel.children.Values) {
			GameObject childView = GameObject.Instantiate (childPrefab);
			Component childComponent = null;
			if ( childComponet != null ) {
				childComponent = childView.AddComponent(childComponet);
			}
			childView.transform.SetParent(scroll.transform);
			// Children take the slots in their order, whatever their ids.
			childView.transform.localPosition = this.EvaluateChildPosition(index++,parentModel.count ,firstAnswerTransform,lastAnswerTransform);
			if ( childComponent != null && childComponent is BindedObject ) {
				BindedObject childBinded = childComponent as BindedObject;
				childBinded.InitViewByModelObject(child,null,true);
				childBinded.InitPropertyBySelfChildObject();
				childBinded.SubcribeButons(null,null,false);
			}
			childView.name = "child_"+child.id;
			// The callback still runs when no component type was given, and then receives null.
			if(callback!=null) {
				callback(childComponent);
			}
		}
	}
	/// <summary>
	/// Evaluates the childs position.
	/// </summary>
	/// <returns>The child position.</returns>
	/// <param name="answerIndex">Answer index.</param>
	/// <param name="answerCount">Answer count.</param>
	/// <param name="firstAnswer">First answer.</param>
	/// <param name="lastAnswer">Last answer.</param>
	private Vector3 EvaluateChildPosition( int answerIndex, int answerCount, Transform firstAnswer, Transform lastAnswer ) {
		if ( firstAnswer == null ) {
			Debug.LogError("You try detect answer postion but marker object not found in card markerNane = 'answer_fist'");
			return Vector3.zero;
		}
		if ( lastAnswer == null ) {
			Debug.LogError("You try detect answer postion but marker object not found in card markerNane = 'answer_last'");
			return Vector3.zero;
		}
		// A count of 0 or 1 would divide by zero below, so every child goes to the midpoint of the
		// two markers instead.
		if ( answerCount <= 1 ) {
			Debug.LogError("Only One Answer in question card");
			return (lastAnswer.localPosition+firstAnswer.localPosition)/2; 
		}
		// Example: first at (0,0,0), last at (300,0,0) and count 4 give x = 0, 100, 200 and 300
		// for indices 0 to 3, with both end answers on the markers.
		return firstAnswer.localPosition + ( answerIndex * ( lastAnswer.localPosition-firstAnswer.localPosition )/ ( answerCount-1 ) );
	} 
}
