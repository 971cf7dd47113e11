/*
 * Asks WindowsManager to open a popup: the prefab named by windowStyle (the default one when null)
 * gets the title, message, button labels and images, and callbackAction hears the name of the
 * button pressed. controllerType, when the prefab has no Window, is the Window subclass added to it
 * and given the arguments; blockClose keeps the popup open on a tap outside it or on back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.Synapse.V1
{
    public class ShowMessageSC : SynapseCommand
    {
        public string title;
        public string message;
        public string windowStyle;
        public Type controllerType;
        public List<object> arguments;
        public Action<string> callbackAction;
        public List<string> lables;
        public List<Texture2D> images;
        public bool blockClose;
    }
}
