/*
 * Mirrors a camera's view by scaling its projection by invertVector, flipping x by default, and
 * reverses culling while it renders, as mirroring flips triangle winding.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraInverter : MonoBehaviour
{
    public Vector3 invertVector = new Vector3(-1, 1, 1);
	
	private Matrix4x4 baseMat;
	private Camera cam;

    void Start()
    {
		cam = GetComponent<Camera>();
		
		// Captured once; OnPreCull rebuilds from it every frame.
		baseMat = cam.projectionMatrix ;
    }

    void OnPreCull()
    {
        cam.ResetWorldToCameraMatrix();
        cam.ResetProjectionMatrix();
        cam.projectionMatrix = baseMat * Matrix4x4.Scale(invertVector);            
    }
  
    void OnPreRender () 
    {
        GL.invertCulling = true;
    }
    
    void OnPostRender ()
    {
        GL.invertCulling = false;
    }

}
