/*
 * Static dispatcher that builds a view's children with the strategy named by an
 * AlternativeFormChildStrategy attribute on the view's runtime class, or else with one shared
 * FirstToLastFormChildStartegy. Strategy instances are created once per type and kept in a static
 * dictionary, so one instance serves every view that uses that type.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

using UnityEngine;
using System;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Forms;


public class FormChildBuilder
{
    static FormChildBuildStartegy m_defaultChilStartegy = new FirstToLastFormChildStartegy();

    static Dictionary<Type, FormChildBuildStartegy> m_strategies = new Dictionary<Type, FormChildBuildStartegy>();

    public static void CreateAndAdjustChild(SerializableObject parentModel, BindedObject parentView, GameObject childPrefab, Type childComponet = null, System.Action<Component> callback = null)
    {
        var builderForChild = GetUIChildStartegy(parentView.GetType());
        builderForChild.CreateAndAdjustChild(parentModel, parentView, childPrefab, childComponet, callback);
    }

    static FormChildBuildStartegy GetUIChildStartegy(Type componentType)
    {
        // inherit is false, so the attribute must sit on the concrete view class itself, and only
        // the first attribute returned is used.
        object[] componentBindAttributes = componentType.GetCustomAttributes(typeof(AlternativeFormChildStrategy), false);

        foreach (var componentAttribute in componentBindAttributes)
        {
            var attr = componentAttribute as AlternativeFormChildStrategy;
            return GetStrategy(attr.type);
        }

        return m_defaultChilStartegy;
    }

    static FormChildBuildStartegy GetStrategy(Type strategyType)
    {
        if (m_strategies.ContainsKey(strategyType))
        {
            return m_strategies[strategyType];
        }

        // Created through the parameterless constructor on first request; later requests for the
        // same type return this cached instance.
        var strategy = Activator.CreateInstance(strategyType) as FormChildBuildStartegy;
        m_strategies.Add(strategyType, strategy);
        return strategy;
    }
}
