/*
 * Immediate-mode GUI inspector that shows the public properties of an object as editable text rows
 * and lets the user step into nested objects. SetData resets a navigation stack to the root
 * object, and RebuildViewByLastObjectInStack makes the top of that stack the shown data and caches
 * each property's string form from Saver in valueList. OnGUI draws a header, then
 * ShowSerialazebleObject draws one row per property through ShowOneLine and, for
 * SerializableObject data, one row per child. Edited text goes back through Loader; '..' and '...'
 * buttons push an object onto the stack and '<' pops it through MoveToParent.
 */
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Frameworks.Serialization;
using System;
using System.Reflection;

namespace CYDAVIK.Core.V1.Forms
{
	public class PropertyGridNativeGui: MonoBehaviour
	{
		public object data{get;set;}
		public Rect rect{get;set;}
		/// <summary>
		/// Visible scroll area, recomputed every frame as rect shortened by the 90-pixel header
		/// band.
		/// </summary>
		Rect rectScroll = new Rect();

		/// <summary>
		/// String value per property in the order of data.GetType().GetProperties(), so entry i
		/// pairs with propertyInfos[i] and ShowOneLine can write back by row index.
		/// </summary>
		List<string> valueList = new List<string>();
		Vector2 scrollPosition = Vector2.zero;

		/// <summary>
		/// Navigation path: index 0 is the root object given to SetData, the last entry is the
		/// object currently shown.
		/// </summary>
		List<object> hierachyStack = new List<object>();

		public void SetData(object topOfData)
		{
			// Both lists are cleared before the null check, so a null argument leaves an empty
			// grid and OnGUI then draws nothing.
			hierachyStack.Clear();
			valueList.Clear();
			if(topOfData==null)
			{
				data = null;
				return;
			}
			hierachyStack.Add(topOfData);
			RebuildViewByLastObjectInStack();
		}

		void RebuildViewByLastObjectInStack()
		{
			// Scrolling returns to the top whenever the shown object changes.
			scrollPosition = Vector2.zero;
			// If an Open call pushed a null value, this logs and returns, leaving data and
			// valueList on the previous object while the null stays on top of the stack until
			// MoveToParent pops it.
			if(hierachyStack == null || hierachyStack.Count == 0 || hierachyStack[hierachyStack.Count-1]==null)
			{
				Debug.LogError("RebuildViewByLastObjectInStack empptydata");
				return;
			}
			
			data = hierachyStack[hierachyStack.Count-1];
			// A fresh list per rebuild, filled in GetProperties order to keep the index pairing
			// with ShowSerialazebleObject.
			valueList = new List<string>();
			PropertyInfo[] propertyInfos = data.GetType().GetProperties();
			foreach(PropertyInfo propertyInfo in propertyInfos)
			{
				valueList.Add(Saver.instance.GetPropertyAsString(data, propertyInfo));
			}
		}
		/// <summary>
		/// Column width and row height in pixels; OnGUI recomputes w from rect.width every frame
		/// while h stays 30.
		/// </summary>
		int  w =  75;
		int  h =  30;

		/// <summary>
		/// Draws row j as name, editable value and an optional navigation button. Returns true only
		/// when a button pushed a new object, so the caller stops drawing rows that now belong to a
		/// different object.
		/// </summary>
		bool ShowOneLine(PropertyInfo propertyInfo, string valueStr, int j)
		{
			// Button cell to the right of the value column; rows use h*j as y because they are
			// laid out in scroll-view content coordinates.
			Rect ppRect = new Rect(rect.x + 2*w, h*j, 30,30);
			GUI.TextField(new Rect(rect.x, h*j, w,30), propertyInfo.Name);
			// Properties marked NoSerialization, and below those with a null string value, show
			// only their name and cannot be edited.
			object[] attributes = propertyInfo.GetCustomAttributes(typeof(NoSerialization), true);
			if(attributes.Length>0)
			{
				return false;
			}

			if(valueStr == null)
			{
				return false;
			}

			Rect fieldRect = new Rect(rect.x + w, h*j, w,30);
			string valueOldStr = valueStr;
			// Strings over 16000 characters show a placeholder; anything typed there is dropped
			// because the method returns before the change check.
			if(valueStr.Length>16000)
			{
				valueStr = GUI.TextArea(fieldRect, "to big text");
				return false;
			}
			else
			{
				valueStr = GUI.TextArea(fieldRect, valueStr);
			}
			
			// A changed string is written into the object through Loader and cached in
			// valueList[j], so the next frame's TextArea shows the edit instead of the old text.
			if(valueOldStr != valueStr)
			{
				Loader.instance.SetPropertyFromString(data, propertyInfo, valueStr);
				valueList[j] = valueStr;
				Debug.Log("propertyInfo.Name "+propertyInfo.Name+ "was changed valueStr = "+valueStr);
			}
			
			
			
			// The live value decides which drill-in button appears; a getter that throws logs its
			// message and gets a '?' button instead.
			object value = null;
			try
			{
				value = propertyInfo.GetValue(data,null);
			}
			catch(Exception e)
			{
				Debug.LogError("PG Exception + e = "+e.Message);
				if(GUI.Button(ppRect, "?"))
				{
				}
				return false;
			}

			// Containers are checked first, so a SerializableContainerBase gets '...' even if it
			// is also a SerializableObject.
			if(value is SerializableContainerBase)
			{
				if(GUI.Button(ppRect, "..."))
				{
					OpenSerializableContainer(propertyInfo);
					return true;
				}
			}
			else if(value is SerializableObject)
			{
				if(GUI.Button(ppRect, ".."))
				{
					OpenSerializableObject(propertyInfo);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Draws three header rows (class, namespace, then nesting depth or the root label) and
		/// then the scrollable property list.
		/// </summary>
		void OnGUI()
		{
			if(data==null)
			{
				return;
			}

			GUI.color = Color.gray;
			int n = 0;
			// Two columns of w each, keeping 30 pixels per column for buttons; for example
			// rect.width 400 gives w = 400/2 - 30 = 170.
			w =  (int)(rect.width)/2 -30;
			// The n++ in the second call moves to the next row only after both cells of the
			// current row are placed.
			GUI.TextField(new Rect(rect.x, rect.y + h*n,w,30), "class"); GUI.TextField(new Rect(rect.x + w, rect.y+ h*(n++),w,30), data.GetType().Name);
			GUI.TextField(new Rect(rect.x, rect.y + h*n,w,30), "namespace"); GUI.TextField(new Rect(rect.x + w, rect.y+ h*(n++),w,30), data.GetType().Namespace);

			if(hierachyStack.Count>1)
			{
				GUI.color = Color.red;
				GUI.TextField(new Rect(rect.x, rect.y + h*n,w,30), "child nesting level" ); GUI.TextField(new Rect(rect.x + w, rect.y+ h*(n),w,30), (hierachyStack.Count-1).ToString());
				// After MoveToParent the rest of this frame is skipped, and the parent is drawn
				// from the next OnGUI pass.
				if(GUI.Button(new Rect(rect.x + 2*w + 15, rect.y + h*(n++),30,30), "<"))
				{
					MoveToParent();
					return;
				}
			}
			else
			{
				GUI.TextField(new Rect(rect.x, rect.y + h*(n++),w,30), "main object in grid" );
			}

			GUI.color = Color.white;

			ShowSerialazebleObject();

			GUI.color = Color.white;

			
		}
		
		int [] childRout = new int[0];

		/// <summary>
		/// Draws child row k with its id, type name, a '..' button and an 'x' button. '..' pushes
		/// the child and rebuilds at once but returns false; only 'x' returns true, asking the
		/// caller to delete that child.
		/// </summary>
		bool ShowOneChild(SerializableObject child, int k)
		{
			GUI.color = Color.green;
			Rect goRect = new Rect(rect.x + 2*w-30, h*(k),30,30);
			Rect moveRect = new Rect(rect.x + 2*w, h*(k),30,30);
			GUI.TextField(new Rect(rect.x, h*(k),w,30), child.id.ToString());
			GUI.TextField(new Rect(rect.x + w, h*(k),w-30,30), child.GetType().Name);

			if(GUI.Button(goRect, ".."))
			{
				hierachyStack.Add(child);
				RebuildViewByLastObjectInStack();
				return false;
			}
			
			if(GUI.Button(moveRect, "x"))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Lays out the scroll view sized to all property and child rows, then draws them in order,
		/// stopping early when a row opens another object.
		/// </summary>
		void ShowSerialazebleObject()
		{
			PropertyInfo[] propertyInfos = data.GetType().GetProperties();

			if(propertyInfos ==null || valueList == null)
			{
				return;
			}

			Rect viewRect = rect;
			
			int childCount = 0;
			if(data is SerializableObject)
			{
				childCount = (data as SerializableObject).children.Count;
			}
			// Content height is one row per property and per child plus 240 extra pixels; for
			// example 10 properties and 2 children give 30*10 - 60 + 30*2 + 300 = 600.
			viewRect.height = (h) * (valueList.Count) - 60 + h*childCount + 300;
			viewRect.width = w*2;
			// The scroll view starts 90 pixels below rect.y, under the three 30-pixel header rows
			// drawn by OnGUI.
			rectScroll = this.rect;
			rectScroll.height = this.rect.height - 90;
			rectScroll.y = this.rect.y + 90;
			
			scrollPosition = GUI.BeginScrollView(rectScroll, scrollPosition, viewRect);
			for(int i=0; i < propertyInfos.Length;i++)
			{
				PropertyInfo propertyInfo = propertyInfos[i];
				string valueStr = valueList[i];
				bool res = ShowOneLine(propertyInfo, valueStr,i);
				if(res == true)
				{
					// EndScrollView is still called before the early return, keeping the GUI
					// Begin/End pair balanced.
					GUI.EndScrollView();
					return;
				}
			}

			int childIndexInView = 0;
			if(data is SerializableObject)
			{
				SerializableObject serObject = data as SerializableObject;
				if(data is SerializableContainerBase)
				{
					// Only containers get an Add child button, placed at row valueList.Count just
					// below the last property.
					if(GUI.Button(new Rect(this.rect.x,h*(valueList.Count),2*w,30), "Add child"))
					{
						AddChild(serObject);
					}
				}

				foreach(SerializableObject child in serObject.children.Values)
				{
					// Children start one row below the Add child button, at row valueList.Count +
					// 1 plus their position in the loop.
					bool res = ShowOneChild(child, childIndexInView + valueList.Count + 1);
					if(res==true)
					{
						// The loop breaks right after deleting because the children collection was
						// changed while being enumerated.
						serObject.DeleteChildById(child.id);
						break;
					}
					childIndexInView++;
				}

			}
			GUI.EndScrollView();

		}

		/// <summary>
		/// Chooses the new child's type: the container's first generic argument, or its base type's
		/// when the class itself is not generic, replaced by the runtime type of any existing first
		/// child. The new object gets an id one above GetMaxId, so if GetMaxId returns 7 the
		/// child's id is 8.
		/// </summary>
		void AddChild(SerializableObject parent)
		{
			Type childType = typeof(SerializableObject);
			if(parent is SerializableContainerBase)
			{
				Type[] genericArgs = parent.GetType().GetGenericArguments();
				if(genericArgs==null || genericArgs.Length == 0)
				{
					genericArgs = parent.GetType().BaseType.GetGenericArguments();
				}
				if(genericArgs!=null && genericArgs.Length > 0)
				{
					childType = genericArgs[0];
				}
			}

			foreach(SerializableObject child in parent.children.Values)
			{
				childType = child.GetType();
				break;
			}

			// Activator.CreateInstance needs a public parameterless constructor on childType.
			SerializableObject serChild = Activator.CreateInstance(childType) as SerializableObject;
			serChild.id = parent.GetMaxId()+1;
			parent.Add(serChild);	
		}

		/// <summary>
		/// The root object at index 0 is never popped, so the grid always keeps something to return
		/// to.
		/// </summary>
		void MoveToParent()
		{
			if(hierachyStack.Count <=1)
			{
				return;
			}
			
			hierachyStack.RemoveAt(hierachyStack.Count-1);
			RebuildViewByLastObjectInStack();
		}

		/// <summary>
		/// Each Open method reads the property's current value from data and pushes it, so the next
		/// view shows that value object and edits made there go through Loader to it.
		/// </summary>
		void OpenCollection(PropertyInfo propertyInfo)
		{
			object collectionObject = propertyInfo.GetValue(data, null);
			hierachyStack.Add(collectionObject);
			RebuildViewByLastObjectInStack();
		}

		void OpenSerializableContainer(PropertyInfo propertyInfo)
		{
			object containerObject = propertyInfo.GetValue(data, null);
			hierachyStack.Add(containerObject);
			RebuildViewByLastObjectInStack();
		}

		void OpenSerializableObject(PropertyInfo propertyInfo)
		{
			object containerObject = propertyInfo.GetValue(data, null);
			hierachyStack.Add(containerObject);
			RebuildViewByLastObjectInStack();
		}

		void OpenChilds(PropertyInfo propertyInfo)
		{
			
		}
	}
}
