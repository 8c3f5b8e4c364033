/*
 * Adapts a waypoint-following AI base class to drive an EVP VehicleController: its motor, steer
 * and brake inputs feed the controller, and speed and steer angle are read back. Navigation adds a
 * route progress measure, the lengths of passed segments plus progress on the current one, keeping
 * the highest value seen. With controlledByUser set, base raycasts and direction updates are
 * skipped.
 */
using UnityEngine;

using EVP;
[RequireComponent(typeof(VehicleController))]
public class EVPSmartAICarController : SAICSmartAICar
{
    [Header("Vehicle control")]
    public bool controlledByUser = false;

    [Space]
    [Range(0.01f, 2)]
    public float brakeMod = 1;
    [Range(0.01f, 2)]
    public float accelerationMod = 1;
    public float steeringSpeed = 5;

    [Header("Destination")]
    [Range(0, 50)]
    public float maxDestinationDeviation;

    public float maxDistancePassed = -Mathf.Infinity;

    public float totalDistancePassed = 0;

    protected float waypointDistancePassed = 0;
    protected float distanceToWaypoint = 0;

    public VehicleController controller { get; protected set; }

    [HideInInspector]
    public float lastWaypointPassTime;
    private float waypointDistance;

    void Awake()
    {
        controller = GetComponent<VehicleController>();
    }

    protected override void Engine()
    {
        // Reversing flips the throttle sign; both directions scale by accelerationMod.
        controller.throttleInput = reversing ? -motorInput * accelerationMod : motorInput * accelerationMod;
        controller.steerInput = steerInput;
        controller.brakeInput = brakeInput * brakeMod;

        speed = controller.speed;
        steerAngle = controller.steerAngle;
    }

    protected override void Navigation()
    {
        // A change in the passed-waypoint count across base.Navigation marks a waypoint just
        // passed.
        int waypointsPassedBefore = totalWaypointPassed;

        base.Navigation();

        if (waypointsPassedBefore != totalWaypointPassed)
        {
            lastWaypointPassTime = Time.realtimeSinceStartup;

            // Wraps to the last waypoint when the current index is 0.
            int previousWaypoint = currentWaypoint == 0 ? waypointsContainer.waypoints.Count - 1 : currentWaypoint - 1;

            // Banks the finished segment's length before measuring the new one.
            waypointDistancePassed += waypointDistance;

            waypointDistance = Vector3.Distance(waypointsContainer.waypoints[currentWaypoint].transform.position, waypointsContainer.waypoints[previousWaypoint].transform.position);
        }

        // Segment length minus distance left: a 20 m segment with 5 m left gives 15; being farther
        // away than the segment is long gives a negative value.
        distanceToWaypoint = waypointDistance - Vector3.Distance(waypointsContainer.waypoints[currentWaypoint].transform.position, transform.position);

        totalDistancePassed = waypointDistancePassed + distanceToWaypoint;

        if (maxDistancePassed < totalDistancePassed)
        {
            maxDistancePassed = totalDistancePassed;
        }
        
    }

    protected override void FixedRaycasts()
    {
        if (!controlledByUser)
        {
            base.FixedRaycasts();
        }
    }

    public override void AntiRollBars()
    {
        
    }

    public override void ShiftGears()
    {
        
    }

    protected override void UpdateDirection()
    {
        if (controlledByUser)
            return;

        base.UpdateDirection();
        
        // Offsets go only on x and y, each between 0 and maxDestinationDeviation.
        navigator.destination += new Vector3(Random.Range(0, maxDestinationDeviation), Random.Range(0, maxDestinationDeviation));
    }

    public override void WheelAlign()
    {
        
    }

    /// <summary>
    /// Clears inputs and waypoint and lap counters; distance totals and maxDistancePassed keep
    /// their values.
    /// </summary>
    public void Reset()
    {
        speed = 0;
        steerAngle = 0;
        steerInput = 0;
        motorInput = 0;
        brakeInput = 0;
        reversing = false;
        totalWaypointPassed = 0;
        lap = 0;
        currentWaypoint = 0;
    }
}
