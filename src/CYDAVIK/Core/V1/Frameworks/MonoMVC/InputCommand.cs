/*
 * Base for commands that change the model. Invoke and UnInvoke record the command's state, then
 * call the Execute or UnExecute override, which returns output commands for the view. UndoIC and
 * RedoIC call these on commands stored in a document's history; commands that are not undoable
 * return false from IsCommandForHistory. The release helpers use reflection to destroy Texture2D
 * values held in public fields and properties that carry one of two marker attributes.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using UnityEngine;

    // Objects from OutputCommand inplamenting this contain data to exucute this command ( i.e. its parameter of command )
    // Post-Initializion: No
    // Deserialization: No
    public class InputCommand : Command
    {
        public InputCommand()
        { }

        /// <summary>
        /// Defaults to true, so a subclass enters history unless it overrides this.
        /// </summary>
        public virtual bool IsCommandForHistory()
        {
            return true;
        }

        /// <summary>
        /// state is set before Execute runs, so it reads EXECUTED even if Execute throws.
        /// </summary>
        public List<OutputCommand> Invoke(Model model)
        {
            this.state = CommandState.EXECUTED;
            return this.Execute(model);
        }

        /// <summary>
        /// The base version throws NotSupportedException, so every concrete command must override
        /// it.
        /// </summary>
        virtual protected List<OutputCommand> Execute(Model model)
        {
            throw new NotSupportedException(this.GetType().Name + " does not support Execute");
        }

        public List<OutputCommand> UnInvoke(Model model)
        {
            this.state = CommandState.UNEXECUTED;
            return this.UnExecute(model);
        }

        /// <summary>
        /// Undoing a command without this override throws, which is why non-undoable commands stay
        /// out of history.
        /// </summary>
        virtual protected List<OutputCommand> UnExecute(Model model)
        {
            throw new NotSupportedException(this.GetType().Name + " does not support UnExecute");
        }

        /// <summary>
        /// Checks public properties. Only one carrying exactly one instance of the attribute, and
        /// holding a non-null Texture2D, is passed to Object.Destroy, which Unity carries out at
        /// the end of the frame.
        /// </summary>
        private void ReleasePropertyWithAttribute(Type attributeType)
        {
            PropertyInfo[] p = this.GetType().GetProperties();
            foreach (PropertyInfo pr in p)
            {
                object[] c = pr.GetCustomAttributes(attributeType, true);
                if (c.Length == 1)
                {
                    object value = pr.GetValue(this, null);
                    if (value == null)
                    {
                        continue;
                    }

                    if (value is Texture2D)
                    {
                        UnityEngine.Object.Destroy(value as Texture2D);
                    }
                }
            }
        }

        /// <summary>
        /// The same rules applied to public fields.
        /// </summary>
        private void ReleaseMembersWithAttribute(Type attributeType)
        {
            FieldInfo[] f = this.GetType().GetFields();
            foreach (FieldInfo fi in f)
            {
                object[] c = fi.GetCustomAttributes(attributeType, true);
                if (c.Length == 1)
                {
                    object value = fi.GetValue(this);
                    if (value == null)
                    {
                        continue;
                    }

                    if (value is Texture2D)
                    {
                        UnityEngine.Object.Destroy(value as Texture2D);
                    }
                }
            }
        }

        /// <summary>
        /// Releases textures marked with DestroyImmediateIfCommandReleaseExecuted, properties
        /// first, then fields.
        /// </summary>
        public void PrepareToReleaseExecuted()
        {
            this.ReleasePropertyWithAttribute(typeof(DestroyImmediateIfCommandReleaseExecuted));
            this.ReleaseMembersWithAttribute(typeof(DestroyImmediateIfCommandReleaseExecuted));
        }

        /// <summary>
        /// Releases textures marked with DestroyImmediateIfCommandReleaseUnExecuted, properties
        /// first, then fields.
        /// </summary>
        public void PrepareToReleaseUnExecuted()
        {
            this.ReleasePropertyWithAttribute(typeof(DestroyImmediateIfCommandReleaseUnExecuted));
            this.ReleaseMembersWithAttribute(typeof(DestroyImmediateIfCommandReleaseUnExecuted));
        }

        virtual public void ReleaseMemory()
        { }
    }
}
