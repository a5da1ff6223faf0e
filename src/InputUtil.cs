/*
 * Static helpers that read pointer input in the same way on touch devices and desktops, choosing
 * the source from SystemInfo.deviceType. A touch or a held left or right mouse button counts as
 * input, and the right button reports as two inputs. getInputPos stores each position it reads in
 * lastPos, so callers still get a point after release. getHitObj raycasts from that point.
 */
using UnityEngine;

public class InputUtil{
    private static Vector3 lastPos = Vector3.zero;
    public static bool isInputDown() {
        switch (SystemInfo.deviceType) {
        case DeviceType.Handheld:
            if(Input.touchCount > 0) return true;
            break;
        case DeviceType.Desktop:
            if(Input.GetMouseButton(0) || Input.GetMouseButton(1)) return true;
            break;
        }
        return false;
    }
    public static int getInputCount() {
        switch (SystemInfo.deviceType) {
        case DeviceType.Handheld:
            return Input.touchCount;
        // On desktop the count is 1 even when no button is held, so pair this with isInputDown.
        case DeviceType.Desktop:
            if(Input.GetMouseButton(1)) return 2;
            return 1;
        }
        // Device types other than handheld and desktop report zero.
        return 0;
    }
    public static Vector3 getInputPos() {
        Vector3 pos = Vector3.zero;
        switch (SystemInfo.deviceType) {
        case DeviceType.Handheld:
            if(Input.touchCount != 0) {
                pos = Input.GetTouch(0).position;
            }else { return lastPos; }
            break;
        case DeviceType.Desktop:
            if(Input.GetMouseButton(0) || Input.GetMouseButton(1)) {
                pos = Input.mousePosition;
            }else { return lastPos; }
            break;
        }
        // Other device types reach this line with Vector3.zero, which also overwrites lastPos.
        lastPos = pos;
        return pos;
    }
    public static GameObject getHitObj() {
        // This needs a camera tagged as Camera.main. With no input, the ray starts from the cached
        // last position.
        Ray ray = Camera.main.ScreenPointToRay( InputUtil.getInputPos() );
        RaycastHit hitInfo;
        if (Physics.Raycast( ray, out hitInfo )) {
            GameObject hitObj = hitInfo.collider.gameObject;
            return hitObj;
        } else {
            return null;
        }
    }
    public static Vector2 GetDeltaPostion(){
        switch (SystemInfo.deviceType) {
        case DeviceType.Handheld:
            if(Input.touchCount != 0) {
                return Input.GetTouch(0).deltaPosition;
            }
            break;
        case DeviceType.Desktop:
            // Desktop has no delta here, so mouse drags report zero.
            break;
        }
        return Vector2.zero;
    }
}
