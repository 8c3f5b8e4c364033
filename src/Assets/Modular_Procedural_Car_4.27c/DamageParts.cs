/*
 * Gathers mesh filters and passes them by SendMessage to components on this object, or tells them
 * to reset, then requests deformation.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageParts : MonoBehaviour {
	public List<MeshFilter> deformMeshesList;
    public GameObject dashboard;
    public GameObject saloon;

	public void AddDamagePart(MeshFilter part){
		deformMeshesList.Add(part);
	}

	public void SetDamageParts(){
		// Sent in order: the count, each mesh, then SetDeformation.
		SendMessage("SetDeformMeshesLength", deformMeshesList.Count);
		foreach (MeshFilter deformMesh in deformMeshesList) {
			SendMessage("SetDeformMeshes", deformMesh);
		}
		SendMessage("SetDeformation");
    }

	public void SetNoDamageParts(){
        SendMessage("ResetDeformMeshes");
		SendMessage("SetDeformation");
	}
}
