/*
 * A node of the navigation tree loaded from the server's JSON (child_nodes, the navigation_node_*
 * keys; the JSON loader takes navigation_node_id as the node's id). Only NavigationNode children.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Navigation
{
    [AlternativeChildrenName("child_nodes")]
    [AllowRootAsArray]
    public class NavigationNode : SerializableObject
    {
        public NavigationNode()
        {
        }

        [AlternativeName("navigation_node_id")]
        public int navigationNodeId { get; set; }

        [AlternativeName("navigation_node_label")]
        public string label { get; set; }

        [AlternativeName("navigation_node_key")]
        public string key { get; set; }

        [AlternativeName("navigation_node_parent_id")]
        public int parentId { get; set; }

        [AlternativeName("navigation_node_sequence")]
        public int sequence { get; set; }

        [AlternativeName("navigation_node_depth")]
        public int depth { get; set; }

        [AlternativeName("navigation_id")]
        public int navigationId { get; set; }

        [AlternativeName("page_id")]
        public int pageId { get; set; }

        public NavigationNode GetNoideById(int id)
        {
            SerializableObject obj = GetChildById(id);
            if (obj == null)
            {
                return null;
            }

            if (obj is NavigationNode)
            {
                return obj as NavigationNode;
            }
            else
            {
                Debug.LogError("Type Error in keeper " + this.GetType().Name + " child type must be derived from " + typeof(NavigationNode) + " but child type is" + obj.GetType().Name);
                return null;
            }
        }

        public override void Add(SerializableObject serializableObject)
        {
            if (!(serializableObject is NavigationNode))
            {
                Debug.LogError("Can't Add to keeper " + this.GetType().Name +
                                " wrong child type + " + typeof(NavigationNode) + " only derived types allowed");
                return;
            }
            AddToChildren(serializableObject);
        }
    }
}
