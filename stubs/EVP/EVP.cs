// Stand-in for Edy's Vehicle Physics (EVP): a plain kinematic car, no physics, with the members the game calls.
using System.Collections.Generic;
using UnityEngine;

namespace EVP;

public class VehicleController : MonoBehaviour
{
    public float throttleInput, brakeInput, steerInput;
    public float maxSpeed = 30, acceleration = 8, braking = 15, maxSteerAngle = 35, wheelbase = 2.5f;
    /// <summary>
    /// Speed here is integrated from the inputs alone, so collisions and slopes never change it,
    /// unlike EVP, which reads speed from the Rigidbody's velocity.
    /// </summary>
    public float speed { get; internal set; }
    public float steerAngle { get; private set; }

    void FixedUpdate()
    {
        float _dt = Time.deltaTime;
        speed = Mathf.Clamp(speed + throttleInput * acceleration * _dt, -maxSpeed, maxSpeed);
        float _braked = Mathf.Max(0, Mathf.Abs(speed) - brakeInput * braking * _dt);
        speed = speed < 0 ? -_braked : _braked;
        steerAngle = Mathf.Clamp(steerInput, -1, 1) * maxSteerAngle;
        float _turn = speed * Mathf.Tan(steerAngle * Mathf.Deg2Rad) / wheelbase * Mathf.Rad2Deg * _dt;
        transform.rotation = transform.rotation * Quaternion.Euler(0, _turn, 0);
        transform.position = transform.position + transform.rotation * Vector3.forward * (speed * _dt);
    }
}

public class VehicleCameraController : MonoBehaviour
{
    public enum Mode { SmoothFollow, MouseOrbit, Fixed }

    public Transform target;
    public Mode mode;

    public void NextCameraMode()
    {
        mode = (Mode)(((int)mode + 1) % 3);
    }
}

public class VehicleStandardInput : MonoBehaviour
{
    public void ResetCar()
    {
        Vector3 _forward = transform.rotation * Vector3.forward;
        transform.rotation = Quaternion.Euler(0, Mathf.Atan2(_forward.x, _forward.z) * Mathf.Rad2Deg, 0);
        GetComponent<VehicleController>().speed = 0;
    }
}

public class VehicleDamage : MonoBehaviour
{
    public float damage;
    public List<MeshFilter> deformMeshes = new List<MeshFilter>();

    public void ResetMeshes()
    {
        damage = 0;
    }

    void SetDeformMeshesLength(int length)
    {
        deformMeshes = new List<MeshFilter>(length);
    }

    void SetDeformMeshes(MeshFilter mesh)
    {
        deformMeshes.Add(mesh);
    }

    void ResetDeformMeshes()
    {
        deformMeshes.Clear();
    }

    // No meshes to draw here.
    void SetDeformation() { }
}
