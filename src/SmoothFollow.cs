/*
 * Camera that orbits a target. Each FixedUpdate places it distance units behind the target, along
 * a rotation made of pitch angle and a yaw equal to the target's yaw plus rotationY. It then eases
 * toward that point and looks at a spot above the target. Drag and Rotate change the yaw offset
 * and pitch. ChangeDistance sets a goal distance that the camera approaches at a fixed speed. In
 * smooth mode, distance follows the car's speed instead and yaw is damped. Rallback eases pitch
 * and yaw offset back to fixed values, then clears itself.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public GUIText textDebug;
    public Transform target;
    public float rotationX = 0f;
    public float rotationY = 0f;

    private float WantedRotationY;
    private float wantedDistance;
    private float distance = 15.0f;
    public float height = 2.0f;
    public float targetHeight = 1.0f;
    private float angle = 45;
    private float lerpRotate = 1f;

    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;
    public float distanceSpeed = 15.0f;
    private float speedMove = 3.0f;

    private float maxDistance = 24.0f;
    private float minDistance = 15.0f;

    private float WantedAngle = 45.0f;

    private float dragSpeedX = 10.0f;
    private float dragSpeedY = 10.0f;

    private bool smoothMode = false;

    private Vector2 oldPosition;

    private bool rallback = false;

    private bool enablePanning = true;

    private float wantedRotationAngle;
    public void Rallback()
    {
        rallback = true;

    }
    public float GetMaxDistance()
    {
        return maxDistance;
    }
    public float GetMinDistance()
    {
        return minDistance;
    }
    public void ChangeDistance(float dist)
    {
        wantedDistance = dist;
    }

    public void Drag(Vector2 delta)
    {
        float x, y;
        x = delta.x;
        y = -delta.y;
        rotationY += x * dragSpeedX * Time.deltaTime;
        angle += y * dragSpeedY * Time.deltaTime;
        // Pitch is clamped to between 20 and 80 degrees here, while Rotate adds to it without
        // clamping.
        angle = Mathf.Min(Mathf.Max(20.0f, angle), 80.0f);
    }


    public void Rotate(float x,float y)
    {
        rotationY = x;
        angle += y;
    }
    void Start()
    {
        wantedDistance = distance;
    }
    public void SetSmoothMode(bool on)
    {
        smoothMode = on;
    }
    public void Init()
    {
        Quaternion rotation = Quaternion.Euler(angle, transform.eulerAngles.y, 0);
        // Init snaps the position at once without easing, and it uses the camera's own yaw rather
        // than wantedRotationAngle.
        Vector3 position = target.position - (rotation * Vector3.forward * distance);
        wantedRotationAngle = target.eulerAngles.y + rotationY;

        transform.position = position;
        Vector3 lookTarget = target.transform.position;
        lookTarget.y = target.position.y + height + targetHeight;
        transform.LookAt(lookTarget);

    }

    private void DebugPrint(string text)
    {
        if (textDebug)
        {
            textDebug.text = text;
        }
    }
    void Update()
    {
    }

    public void FixedUpdate()
    {
        if (!target) return;

        // lerpRotate is 1, so this sets wantedRotationAngle straight to the target's yaw plus the
        // offset.
        wantedRotationAngle = Mathf.Lerp(wantedRotationAngle, target.eulerAngles.y + rotationY, lerpRotate);
        // Calculate the current rotation angles
        var wantedHeight = target.position.y + height;
        var currentRotationAngle = transform.eulerAngles.y;
        var currentHeight = transform.position.y;
        if (smoothMode)
        {
            // Damp the rotation around the y-axis

            GameObject car = GameObject.Find("DorvotroCar");

            if (car)
            {
                Car c = (Car)target.GetComponent(typeof(Car));

                if (c)
                {
                    float speed = c.GetSpeed();
                    // Example: with min 15, max 24 and speed 4.5, this gives 15 + 9 * 4.5 / 13.5 =
                    // 18. Speed is not clamped, so any speed above 13.5 puts distance beyond the
                    // maximum.
                    distance = minDistance + ((maxDistance - minDistance) * speed) / 13.5f;
                }
            }
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        }
        else
        {
            if (wantedDistance != distance)
            {
                float sign = Mathf.Sign(wantedDistance - distance);

                distance += Time.deltaTime * distanceSpeed * sign;

                // If a step overshoots, the sign flips and distance snaps to wantedDistance.
                if (sign != Mathf.Sign(wantedDistance - distance))
                {
                    distance = wantedDistance;
                }
            }
            currentRotationAngle = wantedRotationAngle;
        }
        if (rallback)
        {
            // WantedRotationY is never assigned in this class, so it stays 0 and rallback returns
            // the yaw offset to 0; WantedAngle brings pitch back to 45.
            rotationY = Mathf.LerpAngle(rotationY, WantedRotationY, rotationDamping * Time.deltaTime);
            angle = Mathf.LerpAngle(angle, WantedAngle, rotationDamping * Time.deltaTime);
            if (NGMath.Equal(angle, WantedAngle, 0.05f) && NGMath.Equal(rotationY, WantedRotationY, 0.05f))
            {
                rallback = false;
                print("end rallback");
            }
        }
        currentHeight = wantedHeight;
        Quaternion currentRotation = Quaternion.Euler(angle, currentRotationAngle, 0);
        Vector3 position = target.position - (currentRotation * Vector3.forward * distance);

        // Time.deltaTime is the fixed step here, so with a 0.02 step the camera closes about 3 *
        // 0.02 = 0.06 of the gap per call.
        transform.position = Vector3.Lerp(transform.position, position, speedMove * Time.deltaTime);

        position = target.transform.position;
        position.y = currentHeight + targetHeight;
        transform.LookAt(position, new Vector3(0, 1f, 0));
    }
    private Vector3 NGLerp(Vector3 from, Vector3 to, float speed)
    {
        Vector3 dir = to - from;
        float frameSpeed = speed;


        if (dir.sqrMagnitude < frameSpeed)
            frameSpeed = dir.sqrMagnitude;

        Vector3 position = from + dir * frameSpeed;

        return position;
    }
    private float NGLerp(float from, float to, float speed)
    {
        float newSpeed = from + Mathf.Sign(from) * Mathf.Sign(to) * speed;

        if (from < to && to < newSpeed)
            newSpeed = to;
        if (to < from && newSpeed < to)
            newSpeed = to;

        return newSpeed;
    }
}
