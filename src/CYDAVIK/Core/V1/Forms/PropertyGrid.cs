/*
 * MonoBehaviour holding a SerializableObject for display. SetData stores the object in data and
 * then passes it to RebuildView. ClearAllElements destroys the GameObject of each tracked element
 * and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;


namespace CYDAVIK.Core.V1.Forms
{
	public class PropertyGrid: MonoBehaviour
	{

        [SerializeField]
        GameObject m_emptyPropertyGridViewPrefab;

		public SerializableObject data {get;set;}

        GameObject m_curentView;

        /// <summary>
        /// Elements tracked here are the ones ClearAllElements destroys, so any element created for
        /// a row must be added to keep clearing complete.
        /// </summary>
        List<PropertyGridElement> m_allElements = new List<PropertyGridElement>();

        void ClearAllElements()
        {
            foreach(var item in m_allElements)
            {
                DestroyObject(item.gameObject);
            }
            m_allElements.Clear();
        }

        void OnGUI()
        {
            if(m_allElements.Count == 0)
            {
                return;
            }
        }

		public void SetData(SerializableObject data)
		{
			// Assigned before the rebuild so the data property already refers to the new object
			// while RebuildView runs.
			this.data = data;
			RebuildView(data);
		}

        string GetUIAttrubute(SerializableObject data, PropertyInfo propertyInfo)
        {
            return string.Empty;
        }

		void RebuildView(SerializableObject data)
		{

		}
	}
}
