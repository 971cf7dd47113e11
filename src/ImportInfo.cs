/*
 * Serializable set of an import target, its form handler and an image folder path.
 */
using UnityEngine;
using System;

[Serializable]
public class ImportInfo
{
	public GameObject target;
	public MonoBehaviour formHandler;
	public string folderWithImage="FromPSD/back_2";
}
