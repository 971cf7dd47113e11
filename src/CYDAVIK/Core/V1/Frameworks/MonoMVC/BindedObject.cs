/*
 * Binds a tree of Unity UI objects to model objects and to handler methods by reflection, matching
 * child object names to property or method names. InitViewByModelObject and InitModelByViewObject
 * walk the direct children of a root and find the model property named like each child, either
 * directly or through an AlternativeFormObjectName attribute. They then hand the pair to a
 * CustomUITypeConverter, which copies data into the view or back into the model.
 * InitPropertyBySelfChildObject fills this component's own Component-typed properties from
 * same-named children. The Subcribe methods attach handlers found by a name prefix or by attribute
 * to buttons, toggles, input fields and DroppableItem nodes, and formChildren tracks the forms
 * registered through AddChild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.Serialization;
using System.Reflection;
using CYDAVIK.Core.V1.Forms;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class BindedObject : MonoBehaviour {
        public int id { get; set; }
        /// <summary>
        /// Created on the first AddChild. ClearChild destroys every listed child's GameObject and
        /// then replaces the list with a new empty one, so it is never null after ClearChild.
        /// </summary>
        public List<BindedObject> formChildren { get; set; }
        public SerializableObject modelObject { get; set; }
        /// <summary>
        /// Copies model values into the view. For each direct child of parentTransform (this
        /// transform by default; grandchildren are not visited), it finds the model property named
        /// like the child and lets a UI type converter write that value into the child GameObject.
        /// For example, a child named Title pairs with a model property Title, or with any property
        /// whose AlternativeFormObjectName attribute carries Title.
        /// </summary>
        public void InitViewByModelObject(SerializableObject modelObject, Transform parentTransform = null, bool showWarningIfNoOneFieldWasNotSet = true)
        {
            if (parentTransform == null)
                parentTransform = this.transform;
            // The id returned here is not kept.
            CYDAVIK.Core.V1.Frameworks.Serialization.Loader.instance.GetNextInstanceId();
            int countBindedProp = 0;

            for (int i = 0; i < parentTransform.childCount; i++)
            {
                var formObject = parentTransform.GetChild(i);
                // Uses the model's runtime type, so properties declared on derived model classes
                // are found too. Children with no matching property are skipped without a message.
                PropertyInfo propertyInfo = GetPropertyForChild(modelObject.GetType(), formObject.name);
                if (propertyInfo == null)
                   continue;

                GetValueUsingUITypeConvertor(modelObject, formObject.gameObject, propertyInfo);
                // Counts a name match even when no converter is found or the conversion fails, so
                // the warning below fires only when no child name matched any property.
                countBindedProp++;
           }
           if ((countBindedProp==0)&&(showWarningIfNoOneFieldWasNotSet))
	       {
                Debug.LogWarning("FORMS: no one field was not set up in InitModelByViewObject. " +
                 "may be you need to compare model class " + modelObject.GetType() + " with children names of gameObject = " + parentTransform.gameObject.name + " or use attribute AlternativeFormObjectName to mark field for binding with object");
           }
            
        }



        /// <summary>
        /// Fills this component's own public properties whose type derives from Component (or
        /// GameObject) from the child whose name equals the property name. The child's own
        /// component of that type is preferred; otherwise GetComponentInChildren searches the child
        /// and its descendants. A property with no such child or component keeps its value, so a
        /// property Button okButton is set only if a child named okButton has a Button on it or
        /// below it.
        /// </summary>
        public void InitPropertyBySelfChildObject()
        {
            Loader.instance.GetNextInstanceId();
            // GetType() is the runtime type, so properties declared by subclasses of this form are
            // included.
            PropertyInfo[] infos = GetType().GetProperties();
            foreach (var info in infos)
            {
                Type propType = info.PropertyType;

                if ((!propType.IsSubclassOf(typeof(Component))) && (!propType.IsSubclassOf(typeof(GameObject))))
                    continue;
                string name = info.Name;
                // Looks under this transform by exact name, not through the whole hierarchy.
                var child = transform.FindChild(name);
                if (child == null)
                    continue;
                Component result = child.GetComponent(info.PropertyType);
                if (result==null)
                     result = child.GetComponentInChildren(info.PropertyType);
                if (result == null)
                    continue;
                // SetValue needs a setter; a get-only property makes this call throw.
                info.SetValue(this,result,null);
                
            }
        }

        /// <summary>
        /// Works in the reverse direction from InitViewByModelObject. For each direct child of
        /// rootTransfrom (this transform by default) with a matching model property, a converter
        /// reads the child's UI state and writes it into that property. Counting and the warning
        /// work the same way, counting name matches rather than successful conversions.
        /// </summary>
        public void InitModelByViewObject(SerializableObject modelObject, Transform rootTransfrom = null, bool showWarningIfNoOneFieldWasNotSet = true)
        {
            
            if (rootTransfrom == null)
                rootTransfrom = this.transform;
            CYDAVIK.Core.V1.Frameworks.Serialization.Loader.instance.GetNextInstanceId();
          
            int countBindedProp = 0;
            for (int i = 0; i < rootTransfrom.childCount; i++)
            {
                var formObject = rootTransfrom.GetChild(i);
                PropertyInfo propertyInfo = GetPropertyForChild(modelObject.GetType(), formObject.name);
                if (propertyInfo == null)
                    continue;

                SeValueUsingUITypeConvertor(modelObject, formObject.gameObject, propertyInfo);
                countBindedProp++;
            }
            if ((countBindedProp == 0) && (showWarningIfNoOneFieldWasNotSet))
            {
                Debug.LogWarning("FORMS: no one field was not set up in InitModelByViewObject. " +
                 "may be you need to compare model class " + modelObject.GetType() + " with children names of gameObject = " + rootTransfrom.gameObject.name + " or use attribute AlternativeFormObjectName to mark field for binding with object");
            }
        }

        /// <summary>
        /// Chooses the converter that writes a model value into the view. Every
        /// AlternativeFormTypeConvertor attribute on the property is tried in order, and each one
        /// that resolves replaces the previous choice along with its parameter, so the last
        /// resolvable attribute wins. Attributes that do not resolve are logged and skipped.
        /// </summary>
        private void GetValueUsingUITypeConvertor(SerializableObject modelObject, GameObject viewObject, PropertyInfo propertyInfo)
        {
            var attributes = propertyInfo.GetCustomAttributes(typeof(CYDAVIK.Core.V1.Forms.AlternativeFormTypeConvertor), true);
            CustomUITypeConverter uiTypeConvertor = null;
            object attrParam = null;
            foreach (var attr in attributes)
            {

                AlternativeFormTypeConvertor typeConvertor = attr as AlternativeFormTypeConvertor;
                var newUiTypeConvertor = CustomUITypeDescriptor.GetCustomConverter(propertyInfo.PropertyType, typeConvertor.typeConvertorName);
                if (newUiTypeConvertor==null)
                {
                    Debug.LogError("FORMS: Propetyr maked by AlternativeFormTypeConvertor but UI Type Convertor Not Found for " +
                        " propertyInfo.name " + propertyInfo.Name + " in type modelObjectType = " + modelObject.GetType() + " parent.name = " + gameObject.name);

                    continue;
                }
                else
                {
                    uiTypeConvertor = newUiTypeConvertor;
                    attrParam = typeConvertor.typeConvertorParam;
                }
            }
            // With no usable attribute, falls back to the default converter for the property type
            // (name null). If there is none either, the property is left untouched and nothing is
            // logged.
            if (uiTypeConvertor==null)
                uiTypeConvertor = CustomUITypeDescriptor.GetCustomConverter(propertyInfo.PropertyType, null);
            if (uiTypeConvertor == null)
                return;
            // The converter reports success as a bool. False is only logged, and the caller still
            // counts the property as bound.
            bool ok = uiTypeConvertor.SetGameObjectByModelObject(viewObject, modelObject, propertyInfo, attrParam);
            if (!ok)
                Debug.LogError("FORMS: Child is not initialized child.name= " + viewObject.name + " parent.name = " + gameObject.name);
        }

        /// <summary>
        /// Chooses the converter that reads the view back into the model. Unlike the view
        /// direction, only the first AlternativeFormTypeConvertor attribute is used, and a missing
        /// converter is logged as an error even when the property has no attribute.
        /// </summary>
        private void SeValueUsingUITypeConvertor(SerializableObject modelObject, GameObject viewObject, PropertyInfo propertyInfo)
        {
            var attributes = propertyInfo.GetCustomAttributes(typeof(CYDAVIK.Core.V1.Forms.AlternativeFormTypeConvertor), true);
            string uiName = null;
            object attrParam = null;
            if (attributes.Length>0)
            {

                AlternativeFormTypeConvertor typeConvertor = attributes[0] as AlternativeFormTypeConvertor;
                uiName = typeConvertor.typeConvertorName;
                attrParam = typeConvertor.typeConvertorParam;
            }
            
            // A null uiName asks for the default converter of the property type.
            var uiTypeConvertor = CustomUITypeDescriptor.GetCustomConverter(propertyInfo.PropertyType, uiName);
            if (uiTypeConvertor == null)
            {
                Debug.LogError("FORMS: Propetyr maked by AlternativeFormTypeConvertor but UI Type Convertor Not Found for " +
                    " propertyInfo.name " + propertyInfo.Name + " in type modelObjectType = " + modelObject.GetType() + " parent.name = " + gameObject.name);

                return;
            }
            bool ok = uiTypeConvertor.SetModelObjectByGameObject(viewObject, modelObject, propertyInfo,attrParam);
            if (!ok)
                Debug.LogError("Child is not initialized child.name= " + viewObject.name + " parent.name = " + gameObject.name);
        }

        /// <summary>
        /// Returns the first public property, in GetProperties order, whose name equals childName
        /// exactly (case-sensitive) or one of whose AlternativeFormObjectName attributes carries
        /// that name. Returns null when none match. Each property is checked by name and then by
        /// its attributes before the next one, so an earlier property with a matching attribute
        /// wins over a later one with the same name.
        /// </summary>
        private PropertyInfo GetPropertyForChild(Type modelObjectType, string childName)
        {
            PropertyInfo[] infos = modelObjectType.GetProperties();
            foreach (var info in infos)
            {
                if (info.Name == childName)
                    return info;
                var attributes = info.GetCustomAttributes(typeof(CYDAVIK.Core.V1.Forms.AlternativeFormObjectName), true);
                foreach (var attr in attributes)
                {
                    AlternativeFormObjectName formName = attr as AlternativeFormObjectName;
                    if (formName.name == childName)
                        return info;
                }
            }
            return null;
        }


        /// <summary>
        /// Resolves the handler for a button. A name with exactly one underscore is cut to the part
        /// before it, so Save_2 and Save_ both look for Save, while _Save becomes an empty name.
        /// With two or more underscores, a warning is logged and the full name is kept. The lookup
        /// tries a public method named __binded_handler_button_ plus the name, then a non-public
        /// instance method of that name, then any public method whose BindedHandlerForButton
        /// attribute carries the name.
        /// </summary>
        private static System.Reflection.MethodInfo GetMetodForName(UnityEngine.Component handlesComponent, string btnName)
        {
            if (btnName.Contains("_")) {
                var arr = btnName.Split ('_');
                if (arr.Length ==2) {
                    btnName = arr [0];
                } else {
                    Debug.LogWarning ("incorect button name for autosubscribe= " + btnName);
                }
            }
            // GetMethod by name alone throws AmbiguousMatchException if the handler name is
            // overloaded.
            var method = handlesComponent.GetType().GetMethod("__binded_handler_button_" + btnName);
            if (method == null)
                method = handlesComponent.GetType().GetMethod("__binded_handler_button_" + btnName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            if (method == null)
            {
                var methods = handlesComponent.GetType().GetMethods();
                foreach (var met in methods)
                {
                    var attributes = met.GetCustomAttributes(typeof(CYDAVIK.Core.V1.Forms.BindedHandlerForButton), true);
                    foreach (var attr in attributes)
                    {
                        CYDAVIK.Core.V1.Forms.BindedHandlerForButton formName = attr as CYDAVIK.Core.V1.Forms.BindedHandlerForButton;
                        if (formName.name == btnName)
                            return met;
                    }
                }
                // The count in this message is the number of public methods scanned.
                Debug.LogWarning("auto handler not found for button " + btnName.ToUpper() + "  count  = " + methods.Length);
                    
            }
            // Null means no handler, and SubcribeButons then skips that button.
            return method;
        }

        /// <summary>
        /// Resolves like GetMetodForName, using the __binded_handler_toggle_ prefix and the
        /// BindedHandlerForToggle attribute; an attribute match is also logged as a warning.
        /// </summary>
        private static System.Reflection.MethodInfo GetMetodForToggleName(UnityEngine.Component handlesComponent, string toggleName)
        {
            if (toggleName.Contains("_"))
            {
                var arr = toggleName.Split('_');
                if (arr.Length == 2)
                {
                    toggleName = arr[0];
                }
                else
                {
                    Debug.LogWarning("incorect toggle name for autosubscribe= " + toggleName);
                }
            }
            var method = handlesComponent.GetType().GetMethod("__binded_handler_toggle_" + toggleName);
            if (method == null)
                method = handlesComponent.GetType().GetMethod("__binded_handler_toggle_" + toggleName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            if (method == null)
            {
                var methods = handlesComponent.GetType().GetMethods();
                foreach (var met in methods)
                {
                    var attributes = met.GetCustomAttributes(typeof(CYDAVIK.Core.V1.Forms.BindedHandlerForToggle), true);
                    foreach (var attr in attributes)
                    {
                        CYDAVIK.Core.V1.Forms.BindedHandlerForToggle formName = attr as CYDAVIK.Core.V1.Forms.BindedHandlerForToggle;
                        if (formName.name == toggleName)
                        {
                            Debug.LogWarning("auto handler FOUND" +" for toggle " + toggleName.ToUpper() + "  count  = " + met.Name);
                            return met;
                        }
                    }
                }
                Debug.LogWarning("auto handler NOT found" + " for toggle " + toggleName.ToUpper() + "  count  = " + methods.Length);

            }
            return method;
        }

        /// <summary>
        /// Resolves the same way with the __binded_handler_field_ prefix; the attribute fallback
        /// matches names carried by BindedHandlerForToggle attributes.
        /// </summary>
        private static System.Reflection.MethodInfo GetMethodForFieldName(UnityEngine.Component handlesComponent, string fieldName)
        {
            if (fieldName.Contains("_"))
            {
                var arr = fieldName.Split('_');
                if (arr.Length == 2)
                {
                    fieldName = arr[0];
                }
                else
                {
                    Debug.LogWarning("incorect input field name for autosubscribe= " + fieldName);
                }
            }
            var method = handlesComponent.GetType().GetMethod("__binded_handler_field_" + fieldName);
            if (method == null)
                method = handlesComponent.GetType().GetMethod("__binded_handler_field_" + fieldName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            if (method == null)
            {
                var methods = handlesComponent.GetType().GetMethods();
                foreach (var met in methods)
                {
                    var attributes = met.GetCustomAttributes(typeof(CYDAVIK.Core.V1.Forms.BindedHandlerForToggle), true);
                    foreach (var attr in attributes)
                    {
                        CYDAVIK.Core.V1.Forms.BindedHandlerForToggle formName = attr as CYDAVIK.Core.V1.Forms.BindedHandlerForToggle;
                        if (formName.name == fieldName)
                        {
                            Debug.LogWarning("auto handler FOUND" + " for input field " + fieldName.ToUpper() + "  count  = " + met.Name);
                            return met;
                        }
                    }
                }
                Debug.LogWarning("auto handler NOT found" + " for input field " + fieldName.ToUpper() + "  count  = " + methods.Length);

            }
            return method;
        }

        /// <summary>
        /// Resolves the same way with the __binded_handler_drop_ prefix; the attribute fallback
        /// also matches BindedHandlerForToggle names.
        /// </summary>
        private static System.Reflection.MethodInfo GetMethodForDragnDropName(UnityEngine.Component handlesComponent, string dropName)
        {
            if (dropName.Contains("_"))
            {
                var arr = dropName.Split('_');
                if (arr.Length == 2)
                {
                    dropName = arr[0];
                }
                else
                {
                    Debug.LogWarning("incorect drop node name for autosubscribe= " + dropName);
                }
            }
            var method = handlesComponent.GetType().GetMethod("__binded_handler_drop_" + dropName);
            if (method == null)
                method = handlesComponent.GetType().GetMethod("__binded_handler_drop_" + dropName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            if (method == null)
            {
                var methods = handlesComponent.GetType().GetMethods();
                foreach (var met in methods)
                {
                    var attributes = met.GetCustomAttributes(typeof(CYDAVIK.Core.V1.Forms.BindedHandlerForToggle), true);
                    foreach (var attr in attributes)
                    {
                        CYDAVIK.Core.V1.Forms.BindedHandlerForToggle formName = attr as CYDAVIK.Core.V1.Forms.BindedHandlerForToggle;
                        if (formName.name == dropName)
                        {
                            Debug.LogWarning("auto handler FOUND" + " for drop node " + dropName.ToUpper() + "  count  = " + met.Name);
                            return met;
                        }
                    }
                }
                Debug.LogWarning("auto handler NOT found" + " for drop node " + dropName.ToUpper() + "  count  = " + methods.Length);

            }
            return method;
        }

        /// <summary>
        /// Attaches a click handler from handlesComponent (this by default) to every Button under
        /// rootTransform, including rootTransform itself and inactive objects, choosing each
        /// handler by the button's GameObject name. The handler must be a parameterless void
        /// instance method, or CreateDelegate throws. Each call adds new listeners without removing
        /// ones added before.
        /// </summary>
        public void SubcribeButons(Transform rootTransform = null, UnityEngine.Component handlesComponent = null, bool showWarningIfNoOneHandlerNotSet = true)
        {

            if (rootTransform == null)
                rootTransform = this.transform;
            if (handlesComponent == null)
                handlesComponent = this;
            int countBindedProp = 0;

            var buttons = rootTransform.gameObject.GetComponentsInChildren<Button>(true);
            foreach (var btn in buttons)
            {
                var method = GetMetodForName(handlesComponent, btn.gameObject.name);
                if (method == null)
                    continue;
                // The delegate is bound to handlesComponent, so the handler runs on that instance
                // even when it is not this form.
                var head = System.Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), handlesComponent, method) as UnityEngine.Events.UnityAction;
                btn.onClick.AddListener(head);
                countBindedProp++;
            }
            if ((countBindedProp == 0) && (showWarningIfNoOneHandlerNotSet))
            {
                Debug.LogWarning("FORMS: no one field was not set up in InitModelByViewObject. " +
                 "may be you need to compare model class " + handlesComponent.GetType() + " with children names of rootTransform = " + rootTransform.gameObject.name + " or use attribute AlternativeFormObjectName to mark field for binding with object");
            }
        }

        /// <summary>
        /// Follows SubcribeButons for Toggle.onValueChanged, with handlers taking one bool.
        /// GetComponentsInChildren is called without includeInactive, so toggles on inactive
        /// objects are not subscribed.
        /// </summary>
        public void SubcribeToggles(Transform rootTransform = null, UnityEngine.Component handlesComponent = null, bool showWarningIfNoOneHandlerNotSet = true)
        {

            if (rootTransform == null)
                rootTransform = this.transform;
            if (handlesComponent == null)
                handlesComponent = this;
            int countBindedProp = 0;

            var toggles = rootTransform.gameObject.GetComponentsInChildren<Toggle>();
            foreach (var btn in toggles)
            {
                var method = GetMetodForToggleName(handlesComponent, btn.gameObject.name);
                if (method == null)
                    continue;
                var head = System.Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction<bool>), handlesComponent, method) as UnityEngine.Events.UnityAction<bool>;
                btn.onValueChanged.AddListener(head);
                countBindedProp++;
            }
            if ((countBindedProp == 0) && (showWarningIfNoOneHandlerNotSet))
            {
                
            }
        }

        /// <summary>
        /// Follows the same pattern for InputField.onValueChanged, with handlers taking one string
        /// and firing on each text change. Only active fields are found.
        /// </summary>
        public void SubcribeFields(Transform rootTransform = null, UnityEngine.Component handlesComponent = null, bool showWarningIfNoOneHandlerNotSet = true)
        {

            if (rootTransform == null)
                rootTransform = this.transform;
            if (handlesComponent == null)
                handlesComponent = this;
            int countBindedProp = 0;

            var fields = rootTransform.gameObject.GetComponentsInChildren<InputField>();
            foreach (var field in fields)
            {
                var method = GetMethodForFieldName(handlesComponent, field.gameObject.name);
                if (method == null)
                    continue;
                var head = System.Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction<string>), handlesComponent, method) as UnityEngine.Events.UnityAction<string>;
                field.onValueChanged.AddListener(head);
                countBindedProp++;
            }
            if ((countBindedProp == 0) && (showWarningIfNoOneHandlerNotSet))
            {
                
            }
        }

        /// <summary>
        /// Follows the same pattern for DroppableItem.onDrop, with handlers matching UnityAction
        /// with a bool and a Transform parameter. Only active DroppableItem objects are found.
        /// </summary>
        public void SubcribeDragDrop(Transform rootTransform = null, UnityEngine.Component handlesComponent = null, bool showWarningIfNoOneHandlerNotSet = true)
        {
            if (rootTransform == null)
                rootTransform = this.transform;
            if (handlesComponent == null)
                handlesComponent = this;
            int countBindedProp = 0;

            var fields = rootTransform.gameObject.GetComponentsInChildren<DroppableItem>();
            foreach (var field in fields)
            {
                var method = GetMethodForDragnDropName(handlesComponent, field.gameObject.name);
                if (method == null)
                    continue;
                var head = System.Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction<bool, Transform>), handlesComponent, method) as UnityEngine.Events.UnityAction<bool, Transform>;
                field.onDrop.AddListener(head);
                countBindedProp++;
            }
            if ((countBindedProp == 0) && (showWarningIfNoOneHandlerNotSet))
            {
                Debug.LogWarning("FORMS: no one field was not set up in InitModelByViewObject. " +
                 "may be you need to compare model class " + handlesComponent.GetType() + " with children names of rootTransform = " + rootTransform.gameObject.name + " or use attribute AlternativeFormObjectName to mark field for binding with object");
            }
        }

       

        /// <summary>
        /// Unity defers destruction until after the current update loop, so the child objects still
        /// exist for the rest of this frame.
        /// </summary>
        public void ClearChild()
        {
            if (formChildren != null)
            {
                foreach (var item in formChildren)
                {
                    UnityEngine.GameObject.DestroyObject(item.gameObject);
                }
            }
            formChildren = new List<BindedObject>();
        }
        /// <summary>
        /// Only records the form: it neither parents nor activates it, and the same form can be
        /// added more than once.
        /// </summary>
        public void AddChild(BindedObject bindedComp)
        {
            if (this.formChildren == null)
                this.formChildren = new List<BindedObject>();
            this.formChildren.Add(bindedComp);

        }

    }
}
