/*
 * Base for the framework's data objects: each has an id, a name and a dictionary of children keyed
 * by child id. A static counter hands out ids to new objects, and assigning an id explicitly
 * pushes the counter past it so later automatic ids cannot collide with it. Add places a container
 * child into this object's public field or property of the exact same type through reflection and
 * stores anything else in the children dictionary. The remaining methods look up, remove, count
 * and step through children by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class SerializableObject
    {
        private int m_id;
        /// <summary>
        /// Assigning an id at or above the counter moves the counter to id + 1. Example: with the
        /// counter at 12, setting id 50 makes the next new object get 51.
        /// </summary>
        public int id
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
                if (value >= globalInstanceId)
                {
                    globalInstanceId = value + 1;
                }
               
            }
        }
        public string name { get; set; }
        public int protoId { get; set; }
        public string import{ get; set; }
        public string importChild{ get; set; }

        protected Dictionary<int, SerializableObject> m_children = new Dictionary<int, SerializableObject>();
        public Dictionary<int, SerializableObject> children
        {
            get
            {
                return m_children;
            }
            // Replaces the whole dictionary; the id keys are not checked against the children's
            // ids.
            set
            {
                m_children = value;
            }
        }
        
        /// <summary>
        /// Copies name, import and importChild, takes a fresh id, and clones every child through
        /// its own Clone, keying each clone by the clone's new id.
        /// </summary>
        protected SerializableObject(SerializableObject other)
        {
            name= other.name;
			id = GetNextInstanceId();
            import = other.import;
            importChild = other.importChild;
            foreach (SerializableObject child in other.children.Values) {
                SerializableObject clone = child.Clone();
                m_children.Add (clone.id, clone);
            }
        }
       
        public SerializableObject()
        {
            id = GetNextInstanceId();
        }
        /// <summary>
        /// Goes through the id setter, so the counter advances past the given id.
        /// </summary>
        public SerializableObject(int id)
        {
            this.id=id;
        }
        /// <summary>
        /// Shared by all instances and starting at 1; GetNextInstanceId returns the current value
        /// and then increments it.
        /// </summary>
        private static int globalInstanceId = 1;
        private static int GetNextInstanceId()
        {
            return globalInstanceId++;
        }

        /// <summary>
        /// Subclasses are expected to override this; the base form logs an error and returns a
        /// plain SerializableObject built by the copy constructor, whatever the runtime type.
        /// </summary>
        public virtual SerializableObject Clone()
        {
            Debug.LogError("[URGENT ERROR] Pattern prototype requires to implement function Clone for type" + GetType().ToString()); 
           
            return new SerializableObject(this);
        }
        public override string ToString()
        {
            return string.Format("{0}: id = {1} name = {2} import = {3} count = {4}", GetType().Name, id, name, import, count);
        }
        public void AddToChildren(SerializableObject child)
        {
            // A duplicate id is logged and ignored, leaving the existing child in place.
            if (m_children.ContainsKey(child.id))
            {
                Debug.LogError("Cannot add child to parent type = " + GetType().Name + " parent.id = " + id + " parent.name = " + name + " because child with id = " + child.id + " already exist");
                return;
            }
            m_children.Add(child.id, child);
        }
        public virtual void Add(SerializableObject child)
        {
            if (child == null)
            {
                Debug.LogError("Cannot add child to parent type = " + GetType().Name + " parent.id=" + id + " parent.name = " + name + "because child is nul");
                return;
            }
            // Containers try a matching public field first, then a matching property; only if
            // neither matches do they fall through to the children dictionary.
            if (child is SerializableContainerBase)
            {
                bool isKeeper = AddChildAsKeeperToField(child as SerializableContainerBase);
                if (isKeeper)
                    return;

                isKeeper = AddChildAsKeeperToProperty(child as SerializableContainerBase);
                if (isKeeper)
                    return;
            }
            AddToChildren(child);
        }


        public bool AddChildAsKeeperToField(SerializableObject data)
        {
            // Only public instance fields count, and the field type must equal the child's runtime
            // type exactly, not a base type; the first such field receives it.
            FieldInfo[] fields = this.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            
            foreach (FieldInfo field in fields)
            {

                if (field.FieldType == data.GetType())
                {
                    field.SetValue(this, data);
                    return true;
                }
            }
            return false;
        }
        private bool AddChildAsKeeperToProperty(SerializableContainerBase data)
        {
            PropertyInfo[] properties = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo property in properties)
            {
                if (property.PropertyType == data.GetType())
                {
                    property.SetValue(this, data, null);
                    return true;
                }
            }
            // Warns before Add falls back to storing the container as a plain child.
            Debug.LogWarning("Object doesn't have support this keeper type " + data.name +" bytes.gettype= "+ data.GetType());
            return false;
        }

        public SerializableObject GetChildById(int childId){
            // A missing id logs the id and the list of existing ids, then returns null.
            if(!m_children.ContainsKey(childId)){
                Debug.LogError("Cannot find child from parent type = "+GetType().Name +" parent.id="+id+" parent.name = "+name+"because child with id="+childId+" not exist");
                string list = string.Empty;
                foreach(int existingId in m_children.Keys){
                    list+=existingId.ToString()+",";
                }
                Debug.LogError("NO child id"+childId + "Parent has only such ids ["+list+"]");
                return null;
            }
            return m_children[childId];
        }
        public virtual void DeleteChildById(int deletedChildId)
        {
            // Removing an absent id does nothing.
            if (m_children.ContainsKey(deletedChildId))
            {
                m_children.Remove(deletedChildId);
            }
        }
        public void ClearChildren(){
            m_children.Clear();
        }
        public virtual bool Contains(int childId)
        {
            return children.ContainsKey(childId);
        }
        public bool Contains(SerializableObject serializableObject)
        {
            if (children.ContainsKey(serializableObject.id))
                return true;
            else
                return false;
        }

        [NoSerialization]
        public int count
        {
            get
            {
                return children.Count;
            }
        }
        /// <summary>
        /// Returns a new list, so changing the children afterwards does not affect it.
        /// </summary>
        public List<int> GetChildrenIds()
        {
            List<int> childrenId = new List<int>();
            foreach (int id in children.Keys)
            {
                childrenId.Add(id);
            }
            return childrenId;
        }
        public int GetMinId()
        {
            // Empty children give 0 here and in GetMaxId.
            if (children.Count == 0)
                return 0;
            int minId = int.MaxValue;
            foreach (SerializableObject child in children.Values)
            {
                if (child.id < minId)
                    minId = child.id;
            }
            return minId;

        }
        public int GetMaxId()
        {
            if (children.Count == 0)
                return 0;
            int maxId = int.MinValue;
            foreach (SerializableObject child in children.Values)
            {
                if (child.id > maxId)
                    maxId = child.id;
            }
            return maxId;
        }
        /// <summary>
        /// Returns the smallest child id above selectedChildId, or -1 when none exists. Example:
        /// ids 3, 7 and 9 give 9 for 7 and -1 for 9.
        /// </summary>
        public int GetNextChildId(int selectedChildId)
        {
            if (children.Count == 0)
                return -1;
            int findedId = int.MaxValue;
            foreach (SerializableObject child in children.Values)
            {
                if (child.id < findedId && child.id >selectedChildId)
                {
                    findedId = child.id;
                }
            }
            return findedId == int.MaxValue ? -1 : findedId;
        }
        /// <summary>
        /// Mirror of GetNextChildId: returns the largest id below selectedChildId, or -1. Example:
        /// ids 3, 7 and 9 give 3 for 7.
        /// </summary>
        public int GetPrevChildId(int selectedChildId)
        {
            if (children.Count == 0)
                return -1;
            int findedId = int.MinValue;
            foreach (SerializableObject child in children.Values)
            {
                if (child.id > findedId && child.id < selectedChildId)
                {
                    findedId = child.id;
                }
            }
            return findedId == int.MinValue ? -1 : findedId;
        }
        /// <summary>
        /// Counts positions in the dictionary's key enumeration order, which is not sorted by id;
        /// an index outside the range, negative included, gives null.
        /// </summary>
        public SerializableObject GetElementByIndex(int ind)
        {
            int i = 0;
            foreach (int childKey in children.Keys)
            {
                if (i == ind)
                    return children[childKey];
                i++;
            }
            return null;
        }

    }
}
