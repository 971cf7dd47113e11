/*
 * Moves an on-screen tool object to follow pointer input and swaps which tool prefab is shown when
 * commands arrive. Pointer down, drag and up each pass an isBlocked check before reaching
 * StartDraw, DrawWhenDrag and EndDraw. Those three convert the pointer to a world position and,
 * unless tap-centering, shift so the hot spot rather than the centre sits under the pointer. The
 * command handlers share state: the selected container decides which prefab a later SelectToolOC
 * creates, and the stored color and hand are applied to each new tool object.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace CYDAVIK.Core.V1.Doodle
{
    public class ActiveToolView : MonoBehaviour, 
        IMonoListener<SelectToolOC>, 
        IMonoListener<SelectColorOC>, 
        IMonoListener<SelectToolContainerOC>,
        IMonoListener<SwapHandOC>
    {
        /// <summary>
        /// Indexed by the SelectToolContainerOC id; each entry's list is then indexed by the
        /// SelectToolOC id.
        /// </summary>
        [SerializeField] private List<ActiveToolPrefabsContainer> m_toolPrefabContainers;
        /// <summary>
        /// When true, this transform's own position lands on the pointer; when false, the hot spot
        /// does.
        /// </summary>
        [SerializeField] private bool m_isTapCenter = true;
        /// <summary>
        /// When true, the tool object is shown on pointer down and hidden on pointer up.
        /// </summary>
        [SerializeField] private bool m_needHideWhenFingerUp = false;
        /// <summary>
        /// Used when no container is selected or the tool id is out of range; if null, no tool
        /// object is created.
        /// </summary>
        [SerializeField] private GameObject m_defaultToolPrefab = null;

        protected Vector3 m_startPosition;
        protected Vector3 m_currentPosition;

        
        /// <summary>
        /// Assigned only in StartDraw; DrawWhenDrag relies on m_pointerDown to avoid using it
        /// before then.
        /// </summary>
        private Transform m_myTransform;
        private bool m_pointerDown = false;
        private bool m_isLeftHand = false;
        
        private GameObject m_changeableToolObject;
        private ActiveToolPrefabsContainer m_currentToolsContainer;
        /// <summary>
        /// Per-tool copy of the image material, so color changes touch only this tool.
        /// </summary>
        private Material m_toolMaterial;
        /// <summary>
        /// Kept so a tool created after a color change still gets the last selected color.
        /// </summary>
        private Color m_toolColor; 
        private Transform m_hotSpot;

        public Camera m_mainCamera;

        /// <summary>
        /// Points at whichever view ran Awake last.
        /// </summary>
        public static ActiveToolView instance { get; private set; }

        public bool isBlocked { get; set; }

        public bool isTapCenter
        {
            get { return m_isTapCenter; }
            set { m_isTapCenter = value; }
        }

        /// <summary>
        /// Falls back to this transform, which makes the hot-spot offset zero, so non-centred mode
        /// then behaves like centred mode.
        /// </summary>
        public Transform hotSpot
        {
            get
            {
                if (m_hotSpot == null)
                {
                    return transform;
                }
                return m_hotSpot;
            }
        }

        void Awake()
        {
            instance = this;
        }
        
        private void OnDestroy()
        {
            m_toolPrefabContainers = null;
            m_defaultToolPrefab = null;
            m_myTransform = null; 
            m_changeableToolObject = null;
            m_currentToolsContainer = null;
            m_toolMaterial = null;
            m_hotSpot = null;
            instance = null;
        }

        public void SetActiveHideWhenFingerUp(bool state)
        {
            m_needHideWhenFingerUp = state;
        }
        
        public void SetCamera(Camera mainCamera)
        {
            m_mainCamera = mainCamera;
        }

        protected virtual void StartDraw(PointerEventData data)
        {
            Vector3 worldPosition = Vector3.zero;
            if (m_mainCamera != null)
            {
                Vector3 screenPosition = new Vector3(data.position.x, data.position.y);
                // The z component is 0; with an orthographic camera x and y still map to the
                // expected world point.
                worldPosition = m_mainCamera.ScreenToWorldPoint(screenPosition);
            }
            else
            {
                // Without a camera, pixel coordinates are used directly as the world position.
                worldPosition = data.position;
            }

            if (m_isTapCenter)
            {
                m_myTransform = transform;
                m_myTransform.position = worldPosition;
                m_startPosition = m_myTransform.position;
            }
            else
            {
                m_myTransform = transform;
                m_myTransform.position = worldPosition;

                // Moving the parent moves the hot spot by the same amount, so adding this offset
                // puts the hot spot on the pointer. For example, pointer at (5,5) and hot spot at
                // (6,4) gives offset (-1,1); the transform shifts by it and the hot spot ends at
                // (5,5).
                Vector3 position = m_myTransform.position - hotSpot.position;
                m_myTransform.position += position;
                
                m_startPosition = m_myTransform.position;
            }
            m_pointerDown = true;
            
            // Re-shows the tool that EndDraw hid on the previous pointer up.
            if (m_needHideWhenFingerUp && m_changeableToolObject != null) 
            {
                m_changeableToolObject.SetActive(true);
            }
        }

        protected virtual void DrawWhenDrag(PointerEventData data)
        {
            // Ignores drags that had no accepted pointer down, for example when the view was
            // blocked at that moment.
            if (!m_pointerDown)
            {
                return;
            }

            Vector3 worldPosition = Vector3.zero;
            if (m_mainCamera != null)
            {
                Vector3 screenPosition = new Vector3(data.position.x, data.position.y);
                worldPosition = m_mainCamera.ScreenToWorldPoint(screenPosition);
            }
            else
            {
                worldPosition = data.position;
            }

            if (m_isTapCenter)
            {
                m_myTransform.position = worldPosition;
            }
            else
            {
                m_myTransform.position = worldPosition;
                
                Vector3 position = m_myTransform.position - hotSpot.position;
                m_myTransform.position += position; 
            }
        }

        protected virtual void EndDraw(PointerEventData data)
        {
            // Unity's bool conversion also treats a destroyed object as missing.
            if (m_needHideWhenFingerUp && m_changeableToolObject) 
            {
                m_changeableToolObject.SetActive(false);
            }
            m_pointerDown = false;
        }

        public virtual void OnPointerDown(PointerEventData data)
        {
            if (isBlocked)
            {
                return;
            }
            StartDraw(data);            
        }

        public virtual void OnDrag(PointerEventData data)
        {
            if (isBlocked)
            {
                return;
            }
            DrawWhenDrag(data);
        }

        public virtual void OnPointerUp(PointerEventData data)
        {
            if (isBlocked)
            {
                return;
            }
            EndDraw(data);            
        }

        public virtual float HandleOC(SelectToolContainerOC command)
        {
            // An out-of-range id clears the container, so the next SelectToolOC uses the default
            // prefab. Changing container does not rebuild the tool already shown.
            if (command.selectedToolContainer.id >= 0 && command.selectedToolContainer.id < m_toolPrefabContainers.Count)
            {
                m_currentToolsContainer = m_toolPrefabContainers[command.selectedToolContainer.id];
            }
            else
            {
                Debug.LogWarning("Use defaul tool, because container with id" + command.selectedToolContainer.id + " not found");
                m_currentToolsContainer = null;
            }

            return 0;
        }
        
        public virtual float HandleOC(SwapHandOC command)
        {
            m_isLeftHand = command.isLeftHand;
            if (m_changeableToolObject != null)
            {
                // A negative X scale mirrors the tool for the left hand, giving (-1,1,1); the
                // right hand gives (1,1,1).
                m_changeableToolObject.transform.localScale = new Vector3(m_isLeftHand ? -1 : 1, 1,1);
            }
         
            return 0;
        }

        public virtual float HandleOC(SelectColorOC command)
        {
            m_toolColor = command.newColor;
            if (m_toolMaterial != null)
            {
                // Only an existing material copy is updated here; the stored color covers tools
                // created later.
                m_toolMaterial.SetColor("_Color", command.newColor);
            }

            return 0;
        }

        public virtual float HandleOC(SelectToolOC command)
        {
            // Carries the old tool's visibility over to the new one, so a tool replaced while
            // hidden stays hidden; with no old tool the new one starts visible.
            bool activeState = true;
            if (m_changeableToolObject != null)
            {
                activeState = m_changeableToolObject.activeSelf;
                // Destroy takes effect at the end of the frame; the reference is cleared at once
                // so no later code here uses it.
                Destroy(m_changeableToolObject);
                m_changeableToolObject = null;
            }

            GameObject toolPrefab;
            
            if (m_currentToolsContainer == null)
            {
                toolPrefab = m_defaultToolPrefab;
            }
            else if (command.activeTool.id >= 0 && command.activeTool.id < m_currentToolsContainer.m_activeToolPrefabContainer.Count)
            {
                toolPrefab = m_currentToolsContainer.m_activeToolPrefabContainer[command.activeTool.id];
            }
            else
            {
                toolPrefab = m_defaultToolPrefab;
                Debug.LogError("Use defaul tool, because activeTool with id" + command.activeTool.id + " not found");
            }

            // With no prefab no tool is shown; m_hotSpot still refers to the destroyed tool until
            // the hotSpot getter's null check falls back to this transform.
            if (toolPrefab == null)
            {
                return 0;
            }
            
            m_changeableToolObject = Instantiate(toolPrefab);
            m_changeableToolObject.transform.SetParent(transform);
            // Placing the tool at local origin means a tool without a hot spot adds no offset.
            m_changeableToolObject.transform.localPosition = new Vector3(0,0, 0); 
            m_changeableToolObject.transform.localScale = new Vector3(m_isLeftHand ? -1 : 1, 1,1); 

            Image image = m_changeableToolObject.GetComponentInChildren<Image>();
            if (image != null)
            {
                Material material = image.material;
                
                material.shader = Shader.Find(material.shader.name);
                if (m_toolMaterial != null)
                {
                    // Materials created with new are not freed along with the GameObject, so the
                    // previous copy is destroyed before it is replaced.
                    Destroy(m_toolMaterial);
                }
                // The image gets its own copy, so setting the color does not change the material
                // asset that other images share.
                m_toolMaterial = new Material(image.material);
                image.material = m_toolMaterial;
                
                if (m_toolMaterial != null)
                {
                    m_toolMaterial.SetColor("_Color", m_toolColor);        
                }    
            }
            else
            {
                Debug.LogError("There is no image component in the active tool object");
            }
            
            // Looks only among the tool's direct children for a child named "HotSpot".
            Transform hotSpot = m_changeableToolObject.transform.FindChild("HotSpot");
			if (hotSpot == null)
            {
                m_hotSpot = m_changeableToolObject.transform;
                Debug.LogError("There is no hotspot in the active tool object");
            }
            else
            {
                m_hotSpot = hotSpot;
            }
			          
            // The tool is hidden only after setup is done, so the image and hot spot lookups above
            // run while it is still active.
            if (!activeState) 
            {
                m_changeableToolObject.SetActive(false);
            }
            
            return 0;
        }
    }
    
    /// <summary>
    /// Serializable so each container's prefab list can be filled in the Inspector.
    /// </summary>
    [System.Serializable]
    public class ActiveToolPrefabsContainer
    {
        public List<GameObject> m_activeToolPrefabContainer;        
    }
}
