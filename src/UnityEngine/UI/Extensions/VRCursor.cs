using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Extensions/VR Cursor")]
	public class VRCursor : MonoBehaviour {

		public float xSens;
		public float ySens;

		private Collider currentCollider;

		void Update () {
		
			//Get the mouse position
			Vector3 pos;
			// Mouse pixels are scaled into world units by xSens and ySens, and y is lowered by one
			// unit. Z is kept so the cursor stays at its depth.
			pos.x = Input.mousePosition.x * xSens;
			pos.y =  (Input.mousePosition.y * ySens) - 1;
			pos.z = transform.position.z;

			//Apply the position to the cursor
			transform.position = pos;
			VRInputModule.cursorPosition = transform.position;

			//Left mouse button is down and we are over a selectable gameobject
			if (Input.GetMouseButtonDown(0))
				if (currentCollider)
				{
					VRInputModule.PointerSubmit(currentCollider.gameObject);
				}
			
		}
	
		void OnTriggerEnter(Collider other)
		{
			VRInputModule.PointerEnter(other.gameObject);
			currentCollider = other;
		}
		
		void OnTriggerExit(Collider other)
		{
			VRInputModule.PointerExit(other.gameObject);
			// Any exit clears the click target.
			currentCollider = null;
		}

	}
}
