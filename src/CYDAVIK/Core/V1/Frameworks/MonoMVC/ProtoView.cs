/*
 * A component holding nothing but an integer protoId.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC{
	public class ProtoView : MonoBehaviour {
		public int protoId;
		
	}
}
