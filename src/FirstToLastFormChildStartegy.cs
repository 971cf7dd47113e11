/*
 * Child-build strategy that instantiates one prefab per model child and spaces the instances
 * evenly on a straight line between two marker transforms named answer_first and answer_last,
 * looked up under the parent view. When a component type is given it is added to each instance; if
 * that component is a BindedObject it is bound to the child model, given the child's id and
 * registered with the parent view. The callback gets the added component, or null when no type was
 * given.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using System;


public class FirstToLastFormChildStartegy : FormChildBuildStartegy
{
    public FirstToLastFormChildStartegy() : base()
	{
	}

	public override void CreateAndAdjustChild(SerializableObject parentModel, BindedObject parentView, GameObject childPrefab, Type childComponet = null, System.Action<Component> callback = null)
    {
        // The markers are looked up once for all children; if either is missing,
        // EvaluateChildPosition logs and every child goes to the local origin.
        var first = (parentView.transform).FindInTwoLevelChild("answer_first");
        var last = (parentView.transform).FindInTwoLevelChild("answer_last");

        int index = 0;
        foreach (var childObject in parentModel.children.Values)
        {
            var inst = GameObject.Instantiate(childPrefab);
            var childBindedView = (Component)null;
            if (childComponet != null)
            {
                childBindedView = inst.AddComponent(childComponet);
            }
            // Parenting comes before the localPosition assignment, so the computed position is
            // taken relative to parentView.
            inst.transform.SetParent(parentView.transform);
            // index counts children in enumeration order of parentModel.children, which sets each
            // child's place along the line.
            inst.transform.localPosition = EvaluateChildPosition(index++, parentModel.count, first, last);

            if (childBindedView != null && childBindedView is BindedObject)
            {
                var bindedView = childBindedView as BindedObject;

                bindedView.InitViewByModelObject(childObject);
                bindedView.InitPropertyBySelfChildObject();
                bindedView.SubcribeButons(null, null, false);
                bindedView.id = childObject.id;
                parentView.AddChild(bindedView);
            }
            // Names follow the child id, so each instance can be found by the id of the model it
            // shows.
            inst.name = "child_" + childObject.id;
            if(callback!=null)
            {
                callback.Invoke(childBindedView);
            }
        }
    }

    /// <summary>
    /// Linear interpolation: child i of n sits at first + i*(last - first)/(n - 1). For example, 3
    /// children with first at (0,0,0) and last at (0,-200,0) land at y 0, -100 and -200.
    /// </summary>
    private Vector3 EvaluateChildPosition(int answerIndex, int answerCount, Transform firstAnswer, Transform lastAnswer)
    {
        if (firstAnswer == null)
        {
            Debug.LogError("You try detect answer postion but marker object not found in card markerNane = 'answer_fist'");
            return Vector3.zero;
        }

        if (lastAnswer == null)
        {
            Debug.LogError("You try detect answer postion but marker object not found in card markerNane = 'answer_last'");
            return Vector3.zero;
        }
        // With one child, or none, the n - 1 divisor would be zero or negative, so the midpoint
        // between the two markers is returned instead.
        if (answerCount <= 1)
        {
            Debug.LogError("Only One Answer in question card");
            return firstAnswer.localPosition + (lastAnswer.localPosition - firstAnswer.localPosition) / 2;
        }

        return firstAnswer.localPosition + (float)answerIndex * (lastAnswer.localPosition - firstAnswer.localPosition) / (float)(answerCount - 1);
    }
}
