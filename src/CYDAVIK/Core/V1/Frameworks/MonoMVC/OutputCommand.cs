/*
 * Plays a command on a view. Invoke marks the command executed, asks each matching listener
 * component under the view for a duration, runs the subclass's Execute, and returns the larger
 * time. A listener matches when one of its generic interfaces has this command's exact runtime
 * type as its only type argument. GetMaxTick finds the highest tick in a list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class OutputCommand : Command
    {
        public int inctanceIdIC = 0;

        public OutputCommand(int tick)
        {
            this.tick = tick;
        }

        public OutputCommand()
        {
        }

        public int tick { get; set; }

        public float Invoke(View view)
        {
            state = CommandState.EXECUTED;
            var result = NotifyViewChildLiseners (view, this);
            // Listeners are told before Execute runs. For example, listener times of 0.5 and an
            // Execute time of 1.2 return 1.2.
            var totalResult = Math.Max (result, Execute (view));
            return totalResult;
        }

        /// <summary>
        /// Subclasses override this to return their own playback time.
        /// </summary>
        virtual protected float Execute(View view)
        {
            throw new NotImplementedException ();
        }

        /// <summary>
        /// Starting from curentMax lets results chain across lists. An empty list returns curentMax
        /// unchanged.
        /// </summary>
        public static int GetMaxTick(List<OutputCommand> firstStonesCommands, int curentMax = 0)
        {
            int result = curentMax;
            foreach (OutputCommand item in firstStonesCommands)
            {
                if (item.tick > result)
                {
                    result = item.tick;
                }
            }
            return result;
        }

        protected float NotifyViewChildLiseners(View view,OutputCommand command)
        {
            float returnTime = 0;
            var components = view.GetComponentsInChildren<MonoBehaviour> ();
            foreach (var item in components)
            {
                if (!(item is IListener))
                {
                    continue;
                }
                var type = item.GetType ();
                var interfaces = type.GetInterfaces ();
                foreach (var interfaceInstance in interfaces)
                {
                    if (!interfaceInstance.IsGenericType) {
                        continue;
                    }
                    var generics = interfaceInstance.GetGenericArguments ();
                    if (generics.Length != 1) {
                        continue;
                    }
                    // The match is exact, so a listener for a base command type is not called for
                    // a subclass command.
                    if (command.GetType() != generics [0]){
                        continue;
                    }
                    // Calls the interface's first method, casting its return value to float.
                    var methodInfo = interfaceInstance.GetMethods()[0];
                    
                    var result = (float)methodInfo.Invoke(item, new object[] { command });
                    // Because returnTime starts at 0, negative listener times never lower the
                    // result.
                    if (result>returnTime){
                        returnTime = result;
                    }
                }
            }
            return returnTime;
        }
    }
}
