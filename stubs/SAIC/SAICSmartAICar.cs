// Stand-in for the Smart AI Car asset (SAIC): drives a car round a closed loop of waypoints and counts them and its laps.
using System.Collections.Generic;
using UnityEngine;

public class SAICWaypointsContainer : MonoBehaviour
{
    public List<Transform> waypoints = new List<Transform>();
}

public class SAICNavigator
{
    public Vector3 destination;
}

public class SAICSmartAICar : MonoBehaviour
{
    public SAICWaypointsContainer waypointsContainer;
    public float topSpeed = 25, reach = 5, maxSteerAngle = 35;
    public bool reversing;
    public float motorInput, steerInput, brakeInput, speed, steerAngle;
    public int totalWaypointPassed, lap, currentWaypoint;
    protected SAICNavigator navigator = new SAICNavigator();
    private bool steering;

    void FixedUpdate()
    {
        if (!waypointsContainer)
        {
            waypointsContainer = FindObjectsOfType<SAICWaypointsContainer>()[0];
        }
        Navigation();
        FixedRaycasts();
        UpdateDirection();
        if (steering)
        {
            Steer();
        }
        Engine();
        AntiRollBars();
        ShiftGears();
        WheelAlign();
    }

    protected virtual void Navigation()
    {
        if (Vector3.Distance(transform.position, waypointsContainer.waypoints[currentWaypoint].position) < reach)
        {
            currentWaypoint = (currentWaypoint + 1) % waypointsContainer.waypoints.Count;
            totalWaypointPassed++;
            if (currentWaypoint == 0)
            {
                lap++;
            }
        }
    }

    protected virtual void FixedRaycasts() { }

    protected virtual void UpdateDirection()
    {
        navigator.destination = waypointsContainer.waypoints[currentWaypoint].position;
        steering = true;
    }

    void Steer()
    {
        steering = false;
        Vector3 _local = Quaternion.Inverse(transform.rotation) * (navigator.destination - transform.position);
        steerInput = Mathf.Clamp(Mathf.Atan2(_local.x, _local.z) * Mathf.Rad2Deg / maxSteerAngle, -1, 1);
        float _targetSpeed = topSpeed * (1 - 0.7f * Mathf.Abs(steerInput));
        motorInput = speed < _targetSpeed ? 1 : 0;
        brakeInput = speed > _targetSpeed + 2 ? 1 : 0;
    }

    protected virtual void Engine() { }

    public virtual void AntiRollBars() { }

    public virtual void ShiftGears() { }

    public virtual void WheelAlign() { }
}
