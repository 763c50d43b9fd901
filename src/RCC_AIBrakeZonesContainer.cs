/*
 * Keeps a list of brake zone transforms. On Awake it moves each zone onto the Ignore Raycast
 * layer. In the editor it draws each zone as a translucent red box.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/RCC AI Brake Zones Container")]
public class RCC_AIBrakeZonesContainer : MonoBehaviour {

	public List<Transform> brakeZones = new List<Transform>();

	void Awake(){

		foreach (Transform brakeZone in brakeZones){

			brakeZone.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");

		}

	}

	void OnDrawGizmos() {
		
		for (int i = 0; i < brakeZones.Count; i++) {

			// Drawing in the zone's local space lets the cube follow the zone's position, rotation
			// and scale. This needs a BoxCollider on every listed zone.
			Gizmos.matrix = brakeZones [i].transform.localToWorldMatrix;
			Gizmos.color = new Color (1f, 0f, 0f, .25f);
			Vector3 size = brakeZones [i].GetComponent<BoxCollider> ().size;
			Gizmos.DrawCube (Vector3.zero, size);

		}

	}

}
