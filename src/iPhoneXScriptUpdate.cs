/*
 * Holds serialized settings that, on request, set a chosen RectTransform's sizeDelta to a
 * configured size.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Settings;

[System.Serializable]
public class iPhoneXScriptUpdate
{
    [SerializeField]
    private RectTransform _targetRectTransform;

    [SerializeField]
    private bool _updateSizeDelta;

    [SerializeField]
    private Vector2 _newSizeDelta;

    /// <summary>
    /// Leaves the rectangle unchanged unless a target is set and _updateSizeDelta is on.
    /// </summary>
    public void UpdateProperties()
    {
        if(_targetRectTransform != null && _updateSizeDelta)
        {
            _targetRectTransform.sizeDelta = _newSizeDelta;
        }
    }

}
