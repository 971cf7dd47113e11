/*
 * Serializable UnityEvent that passes a string-to-string dictionary, used as BasicForm's submit
 * event.
 */
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using UnityEngine;

[Serializable]
public class UnityDictionaryEvent : UnityEvent<Dictionary<string, string>> {

}
