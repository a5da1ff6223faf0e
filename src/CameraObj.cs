/*
 * Drives a camera each frame by scrubbing a paused "zoom" animation toward a target time and
 * smooth-damping its position toward a followed object or a set point. The position is clamped to
 * a rectangle around the origin recorded at Start; MoveTo and ReturnPos stop following.
 */
using UnityEngine;

public class CameraObj : MonoBehaviour
{
    public GameObject followTarget;
    public float moveSpeed = 2.5f;
    private Vector3 moveTo;
    /// <summary>
    /// Centre of the clamp rectangle and the target of ReturnPos; Start sets it to the starting
    /// position.
    /// </summary>
    private Vector3 oringinPos;

    public Animator cameraPointAnimator;
    public float smoothTime = 2f;
    public float zoomToTime;
    private Vector3 smoothDampVelocity;

    /// <summary>
    /// x bounds the world x offset and y bounds the world z offset, both relative to oringinPos;
    /// height is never clamped.
    /// </summary>
    public Vector2 limitMin;
    public Vector2 limitMax;
    // Use this for initialization
    void Start()
    {
        if (cameraPointAnimator == null)
            cameraPointAnimator = gameObject.GetComponent<Animator>();

        SetOrinTo(gameObject.transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        var zoomTime = cameraPointAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        zoomToTime = Mathf.Clamp(zoomToTime, 0.0f, .99f);
        // Eases by a factor of 3 × deltaTime: from 0.5 toward 0.9 at deltaTime 0.02 it moves to
        // 0.5 + 0.4 × 0.06 = 0.524.
        zoomTime = Mathf.Lerp(zoomTime, zoomToTime, 3.0f * Time.deltaTime);
        var dist = Mathf.Abs(zoomTime - zoomToTime);
        if (dist < 0.001f)
        {
            zoomTime = zoomToTime;
        }
        // With speed zero the animator never advances by itself; Play sets the frame from zoomTime
        // each Update.
        cameraPointAnimator.speed = 0.0f;
        cameraPointAnimator.Play("zoom", -1, zoomTime);

        if (followTarget != null)
        {
            moveTo = followTarget.transform.position;
        }

        var clampPos = moveTo;
        clampPos.x = Mathf.Clamp(clampPos.x, oringinPos.x + limitMin.x, oringinPos.x + limitMax.x);
        clampPos.z = Mathf.Clamp(clampPos.z, oringinPos.z + limitMin.y, oringinPos.z + limitMax.y);

        var newPosition = gameObject.transform.position;
        newPosition = Vector3.SmoothDamp(newPosition, clampPos, ref smoothDampVelocity, smoothTime);
        var moveDistance = Vector3.Distance(newPosition, clampPos);
        // SmoothDamp only approaches the target, so a gap under 0.0001 is snapped to close it
        // exactly.
        if (moveDistance < 0.0001f)
            newPosition = clampPos;
        gameObject.transform.position = newPosition;
    }

    public void Zoom(float i)
    {
        zoomToTime = i;
    }

    public void FollowObj(GameObject obj)
    {
        followTarget = obj;
    }

    public void UnFollow()
    {
        followTarget = null;
    }

    public void ReturnPos()
    {
        UnFollow();
        moveTo = oringinPos;
    }

    public void MoveTo(Vector3 to)
    {
        UnFollow();
        moveTo = to;
    }

    public void SetOrinTo(Vector3 to)
    {
        oringinPos = to;
    }
}
