/*
 * Runs once at Awake and only when the quality settings report a wide phone: it wraps the
 * animator's current controller in an override controller that swaps the clip keyed DUMMY for the
 * serialized clip. A controller loaded from Resources is used as the base when the animator has
 * none. With _updatePropertiesWithScript on, each of its script updates then sets its rectangle.
 */
using UnityEngine;

public class iPhoneXAdjuster : MonoBehaviour
{
    private const string _dummyClipName = "DUMMY";
    private const string _iPhoneXAnimatorController = "IPhoneXController";

    [SerializeField]
    private AnimationClip _overrideAnimationClip;

    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private bool _updatePropertiesWithScript;

    [SerializeField]
    private iPhoneXScriptUpdate[] _scriptUpdates;


    /// <summary>
    /// True when an override clip has been assigned in the inspector.
    /// </summary>
    public bool hasClip
    {
        get { return _overrideAnimationClip != null; }
    }

    private void Awake()
    {
        if (CYDAVIK.Core.V1.Settings.QualityManager.IsWidePhone)
        {
            UpdateControllerWithOverride();
            if (_updatePropertiesWithScript)
            {
                foreach (iPhoneXScriptUpdate scriptUpdate in _scriptUpdates)
                {
                    scriptUpdate.UpdateProperties();
                }
            }
        }
    }

    private void UpdateControllerWithOverride()
    {
        // Falls back to an Animator on this GameObject when none was assigned.
        if(_animator == null)
        {
            _animator = GetComponent<Animator>();
        }

        var currentController = _animator.runtimeAnimatorController;

        // With no controller on the animator, the named controller in a Resources folder becomes
        // the base for the override.
        if(currentController == null)
        {
            currentController = Resources.Load<RuntimeAnimatorController>(_iPhoneXAnimatorController);
        }

        AnimatorOverrideController controller = new AnimatorOverrideController();
        controller.runtimeAnimatorController = currentController;
        // Every state in the base controller that plays the clip named DUMMY now plays the
        // override clip instead.
        controller[_dummyClipName] = _overrideAnimationClip;
        _animator.runtimeAnimatorController = controller;
    }

}
