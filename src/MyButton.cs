/*
 * Connects a button press to a method on another GameObject, named by a string. MyButton raises
 * its Signal on pointer up and passes itself; Signal then calls SendMessage on the target with the
 * stored method name, after checking that the argument's runtime type matches the type recorded in
 * argType. Door shows receiving methods marked with SignalAttribute.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class Door : MonoBehaviour {
	[Signal]
	void Open (MyButton button) {
		Debug.Log("Opening door...");
	}
	
	[Signal]
	void Close (MyButton button) {
		Debug.Log("Closing door...");
	}
}

public class MyButton : MonoBehaviour, IPointerUpHandler {
	public Signal onPress = new Signal (typeof(MyButton));
	
	#region IPointerUpHandler implementation
	public void OnPointerUp (PointerEventData data) {
		Debug.Log ("3 DV OnPointerUp");
		onPress.Invoke(this);
	}
	#endregion
}


[Serializable]
public class Signal {
	public GameObject target;
	public string method;
	public string argType;
	
	public Signal () {}
	
	public Signal (Type argType) {
		this.argType = argType.FullName;
	}
	
	public void Invoke () {
		if (target != null && !string.IsNullOrEmpty (method)) {
			target.SendMessage (method);
		}
	}
	
	public void Invoke (object value) {
		if (argType != null) {
			if (target != null && !string.IsNullOrEmpty (method)) {
				// Full type names must match exactly, so an argument of a subclass of the recorded
				// type is rejected with an error.
				if (argType.Equals (value.GetType().FullName)) {
					target.SendMessage (method, value);
				} else {
					Debug.LogError ("Incorrect parameter type, expected ["+argType+"], got ["+value.GetType().FullName+"].");
				}
			}
		} else {
			Invoke();
		}
	}
}

public class SignalAttribute : Attribute { 
	public string name;
	
	public SignalAttribute () {}
	
	public SignalAttribute (string name) {
		this.name = name;
	}
}
